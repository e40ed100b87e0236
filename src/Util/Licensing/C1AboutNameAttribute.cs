using System;

namespace C1.Util.Licensing
{
    /// <summary>
    /// 这个属性将指定 About 对话框的名称。此属性不可继承。
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    internal class C1AboutNameAttribute : System.Attribute
    {
        private string _aboutName;

        /// <summary>
        /// 这个属性将指定 About 对话框的名称。此属性不可继承。
        /// </summary>
        /// <param name="aboutName">About 对话框的名称</param>
        public C1AboutNameAttribute(String aboutName)
        {
            _aboutName = aboutName;
        }
        /// <summary>
        /// About 对话框的名称
        /// </summary>
        public string AboutName
        {
            get
            {
                return _aboutName;
            }
        }
    }
}
