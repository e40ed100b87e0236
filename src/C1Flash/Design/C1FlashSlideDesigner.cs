/*
 * Design-time support for a C1FlashSlide: besides the about verb, a "Design..." verb opens a slide
 * designer dialog. When the dialog returns OK, the component change service is notified, so the
 * designer host records that the component changed.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Util.Licensing;
using C1.C1Flash.SlideDesigner;

namespace C1.C1Flash.Design
{
	internal class C1FlashSlideDesigner : ComponentDesigner
	{
		DesignerVerb _designVerb;

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			Verbs.Add(new DesignerVerb(C1.Util.Localization.Localizer.GetPhrase("About C1Flash..."), new System.EventHandler(ShowAboutBox)));

			_designVerb = new DesignerVerb(C1.Util.Localization.Localizer.GetPhrase("Design..."), new System.EventHandler(_OnDesign));
			Verbs.Add(_designVerb);
		}

		void ShowAboutBox(object sender, System.EventArgs e)
		{
			RuntimeLicenseProvider.ShowAboutDialog(Component);
		}

		void _OnChanged()
		{
			// Changing and then changed are raised with no member given, so the change covers the
			// whole component. Without the service nothing is raised.
			IComponentChangeService ccs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (ccs != null)
			{
				ccs.OnComponentChanging(Component, null);
				ccs.OnComponentChanged(Component, null, null, null);
			}
		}
		void _OnDesign(object sender, System.EventArgs e)
		{
			C1FlashSlide slide = Component as C1FlashSlide;
			// The verb does nothing when the component is not a C1FlashSlide.
			if (slide != null)
			{
				using (SlideDesigner.SlideDesigner d = new SlideDesigner.SlideDesigner(slide))
				{
					DialogResult dr = d.ShowDialog();
					if (dr == DialogResult.OK)
					{
						_OnChanged();
					}
				}
			}
		}
	}

}
