/*
 * Parses a text asset loaded from a Json folder under Resources into type T.
 */
using System.IO;
using UnityEngine;

namespace Telretor
{
    public class Json
    {
        public static T Get<T>(string filename)
        {
            return JsonUtility.FromJson<T>((Resources.Load(Path.Combine("Json", filename)) as TextAsset).text);
        }
    }
}
