// Stand-in for UnityEngine's asset types: blank assets that carry only a name.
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
    }
}
