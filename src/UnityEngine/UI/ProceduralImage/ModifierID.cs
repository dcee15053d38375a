/*
 * Attribute that tags a class with a name string, readable through Name. It can be placed only on
 * classes.
 */
using System;

namespace UnityEngine.UI.ProceduralImage
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ModifierID : Attribute
    {
        private string name;
        public ModifierID(string name)
        {
            this.name = name;
        }
        public string Name { get { return name; } }
    }
}
