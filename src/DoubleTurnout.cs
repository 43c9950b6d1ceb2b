/*
 * Describes a double slip turnout driven through two accessory addresses. GetOutputs builds four
 * digital states, a green and a red command for each of Addresses[0] and Addresses[1], and pairs
 * them into one list per output slot as chosen by the Outputs array, filling Outputs with 1 to 4
 * on the first call when it is empty. The item cannot be rotated, offers a direction choice,
 * cannot be start or target, and reports two commands per switching.
 */
using System.Collections.Generic;

namespace SyveDex.ModelRail
{
    /// <summary>
    /// DKW - Doppelte Kreuzungsweiche
    /// </summary>
    internal partial class DoubleTurnout : Item
    {
        private readonly float Depth = 8;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        public DoubleTurnout(Workspace parent) : base(parent)
        {
            // Type key "DOUBLE", which the base Render checks to append S1, S2, T1 or T2 to the
            // command label.
            Type = DoubleTurnout;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Workspace</param>
        /// <param name="clone">Original</param>
        public DoubleTurnout(Workspace parent, Item clone) : base(parent)
        {
            Type = DoubleTurnout;
            Assign(clone);
        }

        /// <summary>
        /// Zustände und Ausgaben
        /// </summary>
        /// <returns>Ausgaben</returns>
        public override Dictionary<int, List<DigitalState>>? GetOutputs()
        {
            Dictionary<int, List<DigitalState>> dictionary = new();

            // Needs at least two entries in Addresses, or indexing throws
            // IndexOutOfRangeException. With Addresses[0] = 12 this name reads "1 = 12 : "
            // followed by the translated "Green".
            string name = string.Format("{0} = {1} : " + T._("Green"), 1, Addresses[0]);
            DigitalState state1 = new DigitalState(1, Addresses[0], DigitalCommand.Green, name);

            name = string.Format("{0} = {1} : " + T._("Red"), 2, Addresses[1]);
            DigitalState state2 = new DigitalState(2, Addresses[1], DigitalCommand.Red, name);

            name = string.Format("{0} = {1} : " + T._("Red"), 3, Addresses[0]);
            DigitalState state3 = new DigitalState(3, Addresses[0], DigitalCommand.Red, name);

            name = string.Format("{0} = {1} : " + T._("Green"), 4, Addresses[1]);
            DigitalState state4 = new DigitalState(4, Addresses[1], DigitalCommand.Green, name);

            // Each slot i gets the pair selected by Outputs[i]: 1 gives states 1 and 2, 2 gives 3
            // and 4, 3 gives 1 and 4, 4 gives 3 and 2. For Outputs {2, 1}, slot 0 holds
            // Addresses[0] red with Addresses[1] green. A value outside 1 to 4 leaves its slot out
            // of the dictionary.
            if (Outputs.Length > 0)
            {
                for (int i = 0; i < Outputs.Length; ++i)
                {
                    if (Outputs[i] == 1)
                    {
                        dictionary.Add(i, new List<DigitalState> { state1, state2 });
                    }
                    if (Outputs[i] == 2)
                    {
                        dictionary.Add(i, new List<DigitalState> { state3, state4 });
                    }
                    if (Outputs[i] == 3)
                    {
                        dictionary.Add(i, new List<DigitalState> { state1, state4 });
                    }
                    if (Outputs[i] == 4)
                    {
                        dictionary.Add(i, new List<DigitalState> { state3, state2 });
                    }
                }
            }
            else
            {
                dictionary.Add(0, new List<DigitalState> { state1, state2 });
                dictionary.Add(1, new List<DigitalState> { state3, state4 });
                dictionary.Add(2, new List<DigitalState> { state1, state4 });
                dictionary.Add(3, new List<DigitalState> { state3, state2 });
                // Storing the identity mapping makes later calls take the branch above and return
                // the same four pairs.
                Outputs = new[] { 1, 2, 3, 4 };
            }
            return dictionary;
        }

        /// <summary>
        /// Anzan der Befehle
        /// </summary>
        /// <returns>Anzahl</returns>
        public override int CommandsBySwitch()
        {
            // Matches the pairs built in GetOutputs, each holding one command per address.
            return 2;
        }

        /// <summary>
        /// Rotation wählbar?
        /// </summary>
        /// <returns>false</returns>
        public override bool SupportsRotation()
        {
            return false;
        }

        /// <summary>
        /// Richtung wählbar
        /// </summary>
        /// <returns>true</returns>
        public override bool SupportsDirection()
        {
            return true;
        }

        /// <summary>
        /// Als Start oder Ziel wählbar
        /// </summary>
        /// <returns>Vorgabe der Basisklasse</returns>
        public override bool SupportsStartOrTarget()
        {
            return base.SupportsStartOrTarget();
        }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        /// <returns>Bezeichnung</returns>
        public override string GetLabel()
        {
            return T._("Double turnout");
        }

    }
}
