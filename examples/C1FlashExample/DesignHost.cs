using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.C1Flash;

namespace C1FlashExample
{
    /// <summary>
    /// Does the part of a designer host (Visual Studio) that starts a design-time command: creates the component,
    /// its designer through TypeDescriptor, initializes the designer and invokes one of its verbs by its text.
    /// There is no site, so no component change service is offered to the designer.
    /// </summary>
    internal static class DesignHost
    {
        /// <summary>
        /// Runs the verb <paramref name="verbText"/> (e.g. "Design...") of a new Movie, Canvas or Slide component.
        /// </summary>
        internal static int Run(string componentName, string verbText)
        {
            IComponent component;
            switch (componentName)
            {
                case "Movie": component = new C1FlashMovie(); break;
                case "Canvas": component = new C1FlashCanvas(); break;
                case "Slide": component = new C1FlashSlide(); break;
                default:
                    Console.Error.WriteLine("usage: C1FlashExample --verb Movie|Canvas|Slide <verb text>");
                    return 1;
            }
            using (IDesigner designer = TypeDescriptor.CreateDesigner(component, typeof(IDesigner)))
            {
                designer.Initialize(component);
                foreach (DesignerVerb verb in designer.Verbs)
                {
                    if (verb.Text == verbText)
                    {
                        verb.Invoke();
                        return 0;
                    }
                }
            }
            Console.Error.WriteLine("no verb \"" + verbText + "\" on " + componentName);
            return 1;
        }
    }
}
