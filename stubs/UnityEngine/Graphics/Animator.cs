// Stand-in for UnityEngine.Animator (Unity animation module): keeps its controller and parameters; nothing plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private RuntimeAnimatorController controller;

        // Assigning another controller rebinds the animator: parameters go back to their defaults.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                if (!ReferenceEquals(controller, value))
                {
                    bools.Clear();
                    floats.Clear();
                    ints.Clear();
                }
                controller = value;
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        // A trigger is a bool that stays set until it is reset (no state machine consumes it here).
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void ResetTrigger(string name)
        {
            bools[name] = false;
        }
    }
}
