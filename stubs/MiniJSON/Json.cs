// Stand-in for MiniJSON's Json: Serialize only, handed on to LitJson.
using System.Collections.Generic;
using LitJson;

namespace MiniJSON
{
    public static class Json
    {
        public static string Serialize(Dictionary<string, object> obj)
        {
            return JsonMapper.ToJson(obj);
        }
    }
}
