// Stand-in for UnityEngine's asset types: blank assets that carry only a name (a controller also its default state and the states an int parameter picks).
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
        public string parameter = ""; // an int parameter whose value n moves the machine to states[n]
        public string[] states = new string[0];
    }
}
