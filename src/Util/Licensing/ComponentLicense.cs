/*
 * Holds the outcome of one license lookup for a type: a status, an optional parsed product
 * license, and flags for localhost and whether a reminder was shown, all set after construction by
 * the provider. The key reported to the framework comes from the product license when one is
 * attached. For any status other than Licensed, it also records the type's first use in the
 * current user's registry and counts days from that date against a thirty-day allowance.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace C1.Util.Licensing {

    /// <summary>
    /// 运行时授权
    /// </summary>
    internal class ComponentLicense : License
    {
        /// <summary>
        /// 试用天数
        /// </summary>
        private const int ReminderFreeDays = 30;

        private LicenseStatus status;
        private ProductLicense productInfo;

        private Type m_licensedType;

        private bool localhost;
        private bool nagDisplayed;

        /// <summary>
        /// 实例执行将释放它使用的所有资源。
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// 授权证书
        /// </summary>

        public override string LicenseKey
        {
            // Returns null when no product license was attached, as with results built by the
            // two-argument constructor.
            get
            {
                if (GetProductInfo() == null)
                {
                    return null;
                }
                else
                {
                    return GetProductInfo().GetKeyString();
                }
            }
        }

        internal ComponentLicense(Type type, LicenseStatus status, ProductLicense productInfo)
        {
            this.SetLicensedType(type);
            this.SetStatus(status);
            this.SetProductInfo(productInfo);
        }
        /// <summary>
        /// Used for Issued or Exception results that have no parsed key, so LicenseKey returns null
        /// for them.
        /// </summary>
        internal ComponentLicense(Type type, LicenseStatus status) : this(type, status, null)
        {

        }

        #region Internal Methods
        internal LicenseStatus GetStatus()
        {
            return status;
        }

        internal void SetStatus(LicenseStatus value)
        {
            status = value;
        }

        internal ProductLicense GetProductInfo()
        {
            return productInfo;
        }

        internal void SetProductInfo(ProductLicense value)
        {
            productInfo = value;
        }

        /// <summary>
        /// 授权类型
        /// </summary>
        internal Type GetLicensedType()
        {
            return m_licensedType;
        }

        internal void SetLicensedType(Type value)
        {
            m_licensedType = value;
        }

        /// <summary>
        /// 已使用天数
        /// </summary>
        internal int GetDaysUsed()
        {
            // Licensed types return -1 without touching the registry, so GetDaysRemaining reports
            // 31 for them.
            if (GetStatus() == LicenseStatus.Licensed)
            {
                return (-1);
            }

            // Defaults to today, so a first call or any registry or parse failure yields zero days
            // used.
            DateTime firstUsedDate = DateTime.Now.Date;
            string keyName = @"Software\VelteNor\UsageData";

            try
            {
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(keyName);

                if (rk != null)
                {
                    // One value per licensed type, named by the decimal text of the hash of the
                    // type's full name.
                    string valueName = this.GetLicensedType().ToString().GetHashCode().ToString();
                    object value = rk.GetValue(valueName);

                    if (value == null)
                    {
                        // On first sighting, today is stored as ToBinary text, which the branch
                        // below reads back with FromBinary.
                        rk.SetValue(valueName, DateTime.Today.ToBinary().ToString());
                    }
                    else if (value is string)
                    {
                        // A stored value of a non-string kind is ignored, and a parse failure is
                        // swallowed by the catch; both leave today's date.
                        firstUsedDate = DateTime.FromBinary(long.Parse((string)value));
                    }
                }
            }
            catch
            {
            }

            // Whole days since first use; for example, a first use ten days ago gives 10.
            return (int)DateTime.Today.Subtract(firstUsedDate).TotalDays;
        }

        /// <summary>
        /// 剩余试用天数
        /// </summary>
        internal int GetDaysRemaining()
        {
            // For example, 10 days used leaves 20; the result goes negative once more than 30 days
            // have passed.
            return ReminderFreeDays - GetDaysUsed();
        }

        internal bool IsLocalhost()
        {
            return localhost;
        }

        internal void SetLocalhost(bool value)
        {
            localhost = value;
        }

        #endregion

        #region Status Methods

        /// <summary>
        /// IsValid and IsInvalid are not opposites: an Issued status is neither.
        /// </summary>
        internal bool IsValid()
        {
            return this.GetStatus() == LicenseStatus.Licensed;
        }

        internal bool IsInvalid()
        {
            return this.GetStatus() == LicenseStatus.Exception;
        }

        internal bool IsNagDisplayed()
        {
            return nagDisplayed;
        }

        internal void SetNagDisplayed(bool value)
        {
            nagDisplayed = value;
        }
        #endregion
    }
}
