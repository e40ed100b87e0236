/*
 * Adds an "About C1Flash..." verb to the component's design-time menu, which opens the license
 * about dialog for the component.
 */
using System.ComponentModel.Design;
using C1.Util.Licensing;

namespace C1.C1Flash.Design
{
	internal class C1FlashDesigner : ComponentDesigner
	{
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			Verbs.Add(new DesignerVerb(C1.Util.Localization.Localizer.GetPhrase("About C1Flash..."), new System.EventHandler(ShowAboutBox)));
		}

		void ShowAboutBox(object sender, System.EventArgs e)
		{
			RuntimeLicenseProvider.ShowAboutDialog(Component);
		}
	}
}
