/*
 * Checks that localised phrases and description attributes follow the current culture by running
 * the lookups in a fresh application domain for each culture. LookupIn creates the domain with the
 * test's base directory so the assemblies load there. It then builds a Probe inside that domain
 * and calls it through a proxy, which is why Probe derives from MarshalByRefObject. The domain is
 * unloaded even when the call fails. Only ja-JP expects translated text; en-US and de-DE get the
 * keys back.
 */
using System;
using System.Globalization;
using System.Threading;
using C1.Util.Localization;
using Xunit;

namespace C1Flash.Tests
{
    public class LocalizationTests
    {
        // Localizer reads the culture once per application domain, so each culture gets its own.
        public class Probe : MarshalByRefObject
        {
            public string[] Lookup(string culture)
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                return new[]
                {
                    Localizer.GetPhrase("Design..."),
                    new C1DescriptionAttribute("Gets the width of the page in logical pixel unit.").Description,
                };
            }
        }

        private static string[] LookupIn(string culture)
        {
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
            AppDomain domain = AppDomain.CreateDomain(culture, null, setup);
            try
            {
                var probe = (Probe)domain.CreateInstanceAndUnwrap(typeof(Probe).Assembly.FullName, typeof(Probe).FullName);
                return probe.Lookup(culture);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void JapaneseCultureGetsTheJapaneseTextOthersTheKey()
        {
            Assert.Equal(new[] { "デザイン...", "ページの幅を論理ピクセル単位で取得します。" }, LookupIn("ja-JP"));
            Assert.Equal(new[] { "Design...", "Gets the width of the page in logical pixel unit." }, LookupIn("en-US"));
            Assert.Equal(new[] { "Design...", "Gets the width of the page in logical pixel unit." }, LookupIn("de-DE"));
        }
    }
}
