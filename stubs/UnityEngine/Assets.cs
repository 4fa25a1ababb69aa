// Stand-in for UnityEngine's asset types: blank assets that carry only a name (a controller also its default state and the states its int parameters pick).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
        public string defaultState = "";
        public IntParameter[] parameters = new IntParameter[0];

        // An int parameter whose value n moves the machine to states[n] ("" for none).
        [System.Serializable]
        public class IntParameter
        {
            public string name = "";
            public string[] states = new string[0];
        }
    }
}
