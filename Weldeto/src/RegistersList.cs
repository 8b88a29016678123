using System;
using System.Collections.Generic;

namespace Weldeto
{
    /// <summary>
    /// The register table: for each motor type the K parameters K0-K99 in groups of ten. K n is
    /// at Modbus address 2n and PLC address 40001 + 2n; each value takes two registers.
    /// </summary>
    public class RegistersList
    {
        public static RegistersList dataCenter = new RegistersList();

        private List<ParameterClassNode> _cm1 = kParameters(MotorType.CM1);
        private List<ParameterClassNode> _cm2 = kParameters(MotorType.CM2);

        private static List<ParameterClassNode> kParameters(MotorType type)
        {
            List<ParameterClassNode> groups = new List<ParameterClassNode>();
            for (int first = 0; first < 100; first += 10)
            {
                List<RegisterNode> nodes = new List<RegisterNode>();
                for (int k = first; k < first + 10; k++)
                {
                    nodes.Add(new RegisterNode("K" + k, false, 2 * k, 40001 + 2 * k, type));
                }
                groups.Add(new ParameterClassNode("K" + first + " - K" + (first + 9), nodes, type));
            }
            return groups;
        }

        public List<ParameterClassNode> getParameterClasses(MotorType type)
        {
            return type == MotorType.CM2 ? _cm2 : _cm1;
        }

        /// <summary>
        /// Null where no register of that motor type has the address.
        /// </summary>
        public RegisterNode getRegisterNode(int address, MotorType type)
        {
            foreach (ParameterClassNode group in getParameterClasses(type))
            {
                foreach (RegisterNode node in group.RegisterNodes)
                {
                    if (node.ModbusAddress == address)
                        return node;
                }
            }
            return null;
        }
    }
}
