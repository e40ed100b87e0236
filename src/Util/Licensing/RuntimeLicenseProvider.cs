/*
 * Supplies licenses to the .NET component licensing framework and decides when to show the about
 * dialog with usage data. At design time, or inside a Visual Studio app domain manager, the key
 * comes from ProductLicense.FromType and is saved into the context; otherwise LicenseResolver
 * looks it up in the entry assembly and then in other loaded assemblies. When the result is not
 * valid, the static LicenseCheckDone flag, shared by all types in the app domain, means the
 * reminder handling runs at most once. Later unlicensed lookups just return their license.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Win32;

namespace C1.Util.Licensing
{
    /// <summary>
    /// 授权提供程序
    /// </summary>
    internal class RuntimeLicenseProvider : System.ComponentModel.LicenseProvider
    {
        #region Fields
        /// <summary>
        /// 授权检查是否已经完成
        /// </summary>
        private static bool LicenseCheckDone = false;
        /// <summary>
        /// Set once checking the domain manager has thrown, so IsDevTime stops retrying that check.
        /// </summary>
        private static bool foundDevSvcCreationEnv = false;
        #endregion


        #region Public Methods
        /// <summary>
        /// 获取授权
        /// </summary>
        /// <param name="context">授权上下文</param>
        /// <param name="type">授权类型</param>
        /// <param name="instance">授权的实例对象</param>
        /// <param name="allowExceptions"><b>True</b> 如果授权失败，引发一个异常</param>
        /// <returns></returns>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            // The context and allowExceptions arguments go unused; the current LicenseManager
            // context is read instead, and an unlicensed type yields a license whose status is not
            // Licensed.
            return ResolveLicense(type, instance);
        }

        /// <summary>
        /// 获取授权
        /// </summary>
        /// <param name="type">授权类型</param>
        /// <param name="instance">授权的实例对象</param>
        /// <returns></returns>
        internal static ComponentLicense ResolveLicense(Type type, object instance)
        {
            return ResolveLicenseChecked(type, instance, true);
        }

        /// <summary>
        /// 获取授权
        /// </summary>
        /// <param name="type">授权类型</param>
        /// <param name="instance">授权的实例对象</param>
        /// <param name="enableErrorDisp">授权失败时是否显示提示</param>
        /// <returns></returns>
        internal static ComponentLicense ResolveLicenseChecked(Type type, object instance, bool enableErrorDisp)
        {
            LicenseContext context = LicenseManager.CurrentContext;
            bool isDevTime = IsDevTime(context);
            // The design-time path uses the type's own product info; the run-time path reads
            // stored keys.
            ComponentLicense license = isDevTime ? LicenseFromProvider(type, context) : LicenseFromFiles(type, context);

            if (!license.IsValid())
            {
                // Design-time detection with a Runtime usage mode comes from the Visual Studio
                // domain manager check; no reminder is shown in that case.
                if (isDevTime && context.UsageMode == LicenseUsageMode.Runtime)
                {
                    LicenseCheckDone = true;
                }

                if (!isDevTime && IsDevSvcURI(instance))
                {
                    LicenseCheckDone = true;
                    license.SetNagDisplayed(true);
                }

                // If the machine-wide registry key exists and the design-time provider yields a
                // valid license, checking ends; the returned license itself stays unlicensed.
                // Registry errors are ignored.
                if (!isDevTime && !LicenseCheckDone)
                {
                    try
                    {
                        string keyName = @"Software\VelteNor\RuntimeLicenseCheck";
                        using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(keyName, false))
                        {
                            if (rk != null)
                            {
                                ComponentLicense li = LicenseFromProvider(type, context);
                                if (li.IsValid())
                                {
                                    LicenseCheckDone = true;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            if (!license.IsValid() && !LicenseCheckDone)
            {
                // The dialog is attempted only when display is enabled and the process is
                // interactive; a failure leaves the flag for the fallback below.
                if (enableErrorDisp && Environment.UserInteractive)
                {
                    try
                    {
                        RecordDailyUsage(type, license, isDevTime);
                        LicenseCheckDone = true;
                    }
                    catch
                    {
                    }
                }

                // Reached when no dialog was attempted or it threw; the license is marked
                // localhost and checks end.
                if (!LicenseCheckDone)
                {
                    license.SetLocalhost(true);
                    LicenseCheckDone = true;
                }
            }

            return license;
        }

        internal static void RecordDailyUsage(Type type, ComponentLicense license, bool isDevMode)
        {
            // Both parts are hash texts: one of nag_ plus the assembly's full name and one of
            // today's short date, so the joined key changes daily.
            string valueName = string.Format("nag_{0}", type.Assembly).GetHashCode().ToString();
            string today = DateTime.Today.ToShortDateString().GetHashCode().ToString();
            string internKey = valueName + today;
            string keyName = @"Software\VelteNor\UsageData";

            // While trial days remain, the dialog is skipped if it was already shown today, either
            // in this process (an interned key) or in the registry. Once no days remain, it is
            // shown on every call.
            if (license.GetDaysRemaining() > 0)
            {
                // IsInterned finds the key only if the string.Intern call below ran earlier for
                // the same key.
                if (string.IsInterned(internKey) != null)
                {
                    return;
                }

                try
                {
                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(keyName, false);
                    if (rk != null)
                    {
                        string lastShown = rk.GetValue(valueName) as string;
                        if (lastShown == today)
                        {
                            return;
                        }
                    }
                }
                catch
                {
                }
            }

            // Modal; returns when the user closes the dialog.
            ShowAboutFormWithUsage(type, license, isDevMode);

            // Only dev mode records today, so a run-time display is not remembered and a later
            // process shows it again.
            if (isDevMode)
            {
                string.Intern(internKey);
                try
                {
                    RegistryKey rk = Registry.CurrentUser.CreateSubKey(keyName);
                    if (rk != null)
                    {
                        rk.SetValue(valueName, today);
                    }
                }
                catch
                {
                }
            }
        }

        internal static ComponentLicense LicenseFromProductInfo(Type licensedType, object instance, Assembly assembly, string licenseString)
        {
            // Tests the given assembly for the attribute, but compares product codes with those on
            // the licensed type's assembly.
            if (!IsLicensedAssembly(assembly))
            {
                return new ComponentLicense(licensedType, LicenseStatus.Issued);
            }

            try
            {
                ProductLicense productInfo = new ProductLicense();
                productInfo.SetKey(licenseString);

                Assembly typeAssembly = licensedType.Assembly;
                foreach (C1ProductInfoAttribute attribute in typeAssembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), true))
                {
                    // A key whose product code matches none of the attributes, or that fails to
                    // parse, gives Issued.
                    if (attribute.ProductCode == productInfo.GetProductCode())
                    {
                        return new ComponentLicense(licensedType, LicenseStatus.Licensed, productInfo);
                    }
                }
            }
            catch
            {
            }

            return new ComponentLicense(licensedType, LicenseStatus.Issued);
        }
        internal static ComponentLicense LicenseFromProvider(Type licensedType, LicenseContext context)
        {
            ProductLicense productInfo = ProductLicense.FromType(licensedType);
            // Null means the type has no product info available.
            if (productInfo == null)
            {
                return new ComponentLicense(licensedType, LicenseStatus.Issued);
            }
            // An expired key yields Exception status, which IsInvalid reports.
            if (productInfo.IsExpired())
            {
                return new ComponentLicense(licensedType, LicenseStatus.Exception, productInfo);
            }
            else
            {
                if (context != null)
                {
                    // Saving the key lets the design-time context record it for this type.
                    context.SetSavedLicenseKey(licensedType, productInfo.GetKey());
                }
                return new ComponentLicense(licensedType, LicenseStatus.Licensed, productInfo);
            }
        }

        internal static ComponentLicense LicenseFromFiles(Type licensedType, LicenseContext context)
        {
            Assembly appAsembly = Assembly.GetEntryAssembly();
            // The entry assembly comes first; when it is null, the resolver uses the domain's
            // license file path.
            string licenseString = LicenseResolver.FindLicenseKey(context, licensedType, appAsembly);

            if (licenseString == null)
            {
                Assembly[] appAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                // The other loaded assemblies are tried in reverse of the order returned, skipping
                // dynamic ones.
                Array.Reverse(appAssemblies);
                foreach (Assembly asm in appAssemblies)
                {
                    if (IsDynamicAssembly(asm))
                    {
                        continue;
                    }

                    licenseString = LicenseResolver.FindLicenseKey(context, licensedType, asm);
                    if (licenseString != null)
                    {
                        break;
                    }
                }
            }
            if (licenseString == null)
            {
                return new ComponentLicense(licensedType, LicenseStatus.Issued);
            }
            try
            {
                ProductLicense productInfo = new ProductLicense();
                // Licensed as soon as the key parses; unlike LicenseFromProductInfo, the product
                // code is not compared here.
                productInfo.SetKey(licenseString);
                return new ComponentLicense(licensedType, LicenseStatus.Licensed, productInfo);
            }
            catch (Exception)
            {
                return new ComponentLicense(licensedType, LicenseStatus.Issued);
            }
        }
        #endregion

        #region Private Methods

        internal static void ShowAboutDialog(object instance)
        {
            // No dialog appears when no type in the hierarchy comes from a licensed assembly.
            Type type = FindLicensedType(instance);
            if (type != null)
            {
                OpenAboutForm(type, null);
            }
        }


        private static void OpenAboutForm(Type licensedType, ComponentLicense license)
        {
            using (AboutForm form = new AboutForm(licensedType, license))
            {
                form.ShowDialog();
            }
        }

        internal static void ShowAboutFormWithUsage(Type licensedType, ComponentLicense license, bool showUsage)
        {
            using (AboutForm form = new AboutForm(licensedType, license, showUsage))
            {
                form.ShowDialog();
            }
        }

        internal static Type FindLicensedType(object objectPointer)
        {
            // Walks from the instance's own type through its base types, stopping before object; a
            // null argument throws.
            Type type = objectPointer.GetType();
            while (type != null && type != typeof(object))
            {
                if (IsLicensedAssembly(type.Assembly))
                {
                    return type;
                }
                type = type.BaseType;
            }
            return null;
        }

        private static bool IsLicensedAssembly(Assembly asm)
        {
            object[] attributes = asm.GetCustomAttributes(false);
            foreach (Attribute attribute in attributes)
            {
                // Matches by simple class name, so any attribute class with this name counts.
                if (attribute.GetType().Name == "C1ProductInfoAttribute")
                {
                    return true;
                }
            }
            return false;

        }

        private static bool IsDevSvcURI(object instance)
        {
            try
            {
                BindingFlags flg = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

                string[] members = "Context.Request.Url".Split('.');

                foreach (string member in members)
                {
                    if (instance != null)
                    {
                        PropertyInfo p = instance.GetType().GetProperty(member, flg);
                        if (p != null)
                        {
                            instance = p.GetValue(instance, null);
                        }
                    }
                }

                if (instance != null)
                {
                    string uri = instance.ToString();
                    return uri.StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch { }

            return false;
        }

        private static bool IsDevTime(LicenseContext context)
        {
            // Design-time usage mode is enough; otherwise the Visual Studio domain manager check
            // runs unless it has thrown before.
            if (context.UsageMode == LicenseUsageMode.Designtime)
            {
                return true;
            }

            if (!foundDevSvcCreationEnv)
            {
                try
                {
                    return IsDevSvcCreationEnv();
                }
                catch
                {
                    foundDevSvcCreationEnv = true;
                }
            }

            return false;
        }


        private static bool IsDevSvcCreationEnv()
        {
            // AppDomainManager appears from CLR version 2 on.
            if (Environment.Version.Major >= 2)
            {
                return IsDevSvcAppDomainManager(AppDomain.CurrentDomain.DomainManager);
            }

            return false;
        }

        private static bool IsDevSvcAppDomainManager(AppDomainManager appDomainManager)
        {
            if (appDomainManager != null)
            {
                string typeName = appDomainManager.ToString();

                // Matches a manager whose type name starts with Microsoft.VisualStudio. and ends
                // with .VsAppDomainManager.
                return typeName.StartsWith("Microsoft.VisualStudio.") && typeName.EndsWith(".VsAppDomainManager");
            }

            return false;
        }

        internal static bool IsDynamicAssembly(Assembly asm)
        {
            if (asm is System.Reflection.Emit.AssemblyBuilder)
            {
                return true;
            }

            // Also catches the runtime's internal builder type, which is compared by name.
            if (asm.GetType().FullName == "System.Reflection.Emit.InternalAssemblyBuilder")
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
