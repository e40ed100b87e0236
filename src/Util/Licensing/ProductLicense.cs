// STAND-IN. The product's licence keys are read and checked by the maker's own key format, which
// is not available here and is not to be rebuilt. This class takes that place and refuses every
// key: SetKey always throws and FromType never finds an installed licence, so every component
// stays unlicensed (evaluation). Its other members describe an empty licence.
using System;

namespace C1.Util.Licensing {

    /// <summary>
    /// Product licence read from a licence key (stand-in that accepts no key).
    /// </summary>
    internal class ProductLicense
    {
        /// <summary>
        /// Loads a licence key; this stand-in refuses every key.
        /// </summary>
        public void SetKey(string key)
        {
            throw new ArgumentException("Invalid license key.");
        }

        /// <summary>
        /// The licence installed for a type at design time; this stand-in finds none.
        /// </summary>
        public static ProductLicense FromType(Type type)
        {
            return null;
        }

        public string GetKey()
        {
            return string.Empty;
        }

        public string GetKeyString()
        {
            return string.Empty;
        }

        public string GetProductCode()
        {
            return string.Empty;
        }

        public bool IsExpired()
        {
            return false;
        }

        // licensee name and organisation
        public string f()
        {
            return string.Empty;
        }

        public string j()
        {
            return string.Empty;
        }

        // year since 2000 and third of the year of the licence
        public int m()
        {
            return 0;
        }

        public int s()
        {
            return 0;
        }

        // serial to deactivate
        public string o()
        {
            return string.Empty;
        }
    }
}
