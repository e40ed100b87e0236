/*
 * Attaches a product code and a GUID string to an assembly or class, several per target allowed
 * and none inherited; the constructor stores both unchecked, and the read-only properties return
 * them.
 */
using System;

namespace C1.Util.Licensing {
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited=false, AllowMultiple=true)]
	internal class C1ProductInfoAttribute : Attribute {
		private string _productCode; 
		private string _productGUID;

		public C1ProductInfoAttribute(string productCode, string productGUID) {
			_productCode = productCode;
			_productGUID = productGUID;
		}

		public string ProductCode {
			get { return _productCode; }
		}

		public string ProductGUID {
			get { return _productGUID; }
		}
	}
}
