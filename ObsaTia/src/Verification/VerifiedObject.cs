using System;
using System.Collections.Generic;

namespace ObsaTia.Verification {
    #region Verified Object
    /* The verified object stores the results of verification, which is the keys and values sent to the PrireRel,
         * The keys and values received by the PrireRel, and which parameters and values differed.
         */
     public class VerifiedObject {
        /// <summary>
        /// The dictionaries are held as passed, not copied, so later changes by the caller show
        /// through the accessors.
        /// </summary>
        private Dictionary<string, string> _sentParameters;
        private Dictionary<string, string> _returnedParameters;
        private Dictionary<string, string> _setDifference;

        #region Constructors
        public VerifiedObject(Dictionary<string, string> sentParameters, Dictionary<string, string> returnedParameters, Dictionary<string, string> setDifference) {
            _sentParameters = sentParameters;
            _returnedParameters = returnedParameters;
            _setDifference = setDifference;
        }

        /// <summary>
        /// Leaves all three dictionaries null.
        /// </summary>
        public VerifiedObject() { }
        #endregion
        
        #region Accessors
        public Dictionary<string,string> sentParameters{
            get{return _sentParameters;}
        }

        public Dictionary<string,string> returnedParameters{
            get{return _returnedParameters;}
        }

        /// <summary>
        /// Sent entries the motor did not return or returned with a different value, keyed by
        /// parameter, holding the sent value.
        /// </summary>
        public Dictionary<string,string> setDifference{
            get{return _setDifference;}
        }
        #endregion
     }
    #endregion
}
