// Stand-in for UnityScript.Lang, the UnityScript runtime: its dynamic Array and the builtins.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : CollectionBase
    {
        public int length { get { return Count; } }

        public object this[int index]
        {
            get { return InnerList[index]; }
            set { InnerList[index] = value; }
        }

        public void Add(object value) { InnerList.Add(value); }

        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, Count);
            InnerList.CopyTo(result, 0);
            return result;
        }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(string value)
        {
            return int.Parse(value.Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
