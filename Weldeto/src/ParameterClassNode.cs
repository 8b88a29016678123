/*
 * Holds a title, a list of RegisterNode objects and a MotorType for one group of registers. The
 * title and the list can be replaced after construction, but the motor type can only be set
 * through the three-argument constructor.
 */
using System;
using System.Collections.Generic;

namespace Weldeto
{
    public class ParameterClassNode 
    {
        private string _title;
        private List<RegisterNode> _registerNodes;
        private MotorType _type;
        public MotorType Type
        {
            get { return _type; }
            
        }

        #region Constructors
        /// <summary>
        /// Starts with an empty title and an empty list, and _type keeps its default value, CM1.
        /// </summary>
        public ParameterClassNode()
        {
            _title = "";
            _registerNodes = new List<RegisterNode>();
        }

               

        public ParameterClassNode(string title, List<RegisterNode> registerNodes, MotorType type)
        {
            _title = title;

            // Stores the caller's list reference rather than a copy, so later changes to that list
            // show up in RegisterNodes.
            _registerNodes = registerNodes;
            _type = type;

        }
        #endregion


        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                _title = value;
            }
        }

        public List<RegisterNode> RegisterNodes
        {
            get
            {
                return _registerNodes;
            }

            set
            {
                _registerNodes = value;
            }
        }
    }

    
}
