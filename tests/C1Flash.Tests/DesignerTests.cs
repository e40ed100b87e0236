/*
 * Drives the slide designer, its size dialog, the about box, the entity type converter and the
 * designer panel as a user would. Mouse input goes through the controls' protected mouse handlers,
 * called by reflection, and dialog fields are found by name and set. Each test shows real windows,
 * then checks the state left behind on the panel, its elements or the C1FlashSlide itself. Panel
 * coordinates add a 10 pixel margin before the slide and subtract the scroll offset, so the tests
 * convert slide points to panel points by hand.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.C1Flash;
using C1.C1Flash.Design;
using C1.C1Flash.SlideDesigner;
using C1.Util.Licensing;
using Xunit;

namespace C1Flash.Tests
{
    /// <summary>Design-time jobs; the windows need a display (run under xvfb-run).</summary>
    public class DesignerTests
    {
        /// <summary>Sends a left-button mouse event to a control, as the window would.</summary>
        private static void Mouse(Control c, string handler, int x, int y)
        {
            // OnMouseDown, OnMouseMove and OnMouseUp are protected, so each is found by name and
            // invoked with one left-button click at (x, y).
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        private static void Drag(Control c, Point from, Point to)
        {
            // A single move between press and release, so the drag reaches its end point in one
            // step.
            Mouse(c, "OnMouseDown", from.X, from.Y);
            Mouse(c, "OnMouseMove", to.X, to.Y);
            Mouse(c, "OnMouseUp", to.X, to.Y);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; Single fails the test unless exactly one control has the
            // name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SlideDesignerChangesTheSlideOnlyOnOk(bool ok)
        {
            var slide = new C1FlashSlide { ImageIndex = ok ? 0 : 1 };   // text buttons or the first image set
            // The starting layout is saved to compare against after OK or Cancel.
            Point next = slide.NextButton.Location;
            Rectangle header = new Rectangle(slide.PageHeader.Location, slide.PageHeader.Size);
            Color background = slide.BackgroundColor;
            using (var designer = new SlideDesigner(slide))
            {
                designer.Show();
                var panel = designer.Controls.OfType<SlideDesignerPanel>().Single();
                Assert.Equal(new Size(550, 400), panel.GetSlideSize());
                Assert.Equal(new[] { "FIRST", "BACK", "NEXT", "LAST", "Page Header", "Page Footer", "Page {0}" },
                    panel.Elements.Cast<UIElement>().Select(e => e.Text));
                Assert.All(panel.Elements.Cast<UIElement>().Take(4), e => Assert.IsType(ok ? typeof(UIButton) : typeof(UIImage), e));

                // The slide's top left corner is at (10, 10) in the panel: drag NEXT, rename it, widen the header
                // by its selection ring on the right.
                Drag(panel, new Point(10 + next.X + 5, 10 + next.Y + 5), new Point(40 + next.X + 5, next.Y - 25));
                panel.SelectedElement.Text = "Go";
                // One pixel past the header's right edge hits the selection ring, and moving 40 to
                // the right widens the header by 40.
                Drag(panel, new Point(10 + header.Right + 1, 10 + header.Y + 5), new Point(50 + header.Right + 1, 10 + header.Y + 5));

                using (var size = new SlideSizeForm(panel))
                {
                    size.Show();
                    Find<NumericUpDown>(size, "numWidth").Value = 700;
                    // A delay of 1.5 seconds comes back as an Interval of 1500; on Cancel the
                    // slide keeps 3000.
                    Find<NumericUpDown>(size, "numDelay").Value = 1.5m;
                    Find<ComboBox>(size, "cbSlideMode").SelectedIndex = (int)SlideMode.Automatic;
                    Find<Panel>(size, "panelColor").BackColor = Color.Navy;
                    Find<Button>(size, "btnOk").PerformClick();
                }
                // The panel shows the new size at once, while the slide itself only changes when
                // the designer is accepted.
                Assert.Equal(new Size(700, 400), panel.GetSlideSize());
                (ok ? designer.AcceptButton : designer.CancelButton).PerformClick();
            }

            Assert.Equal(ok ? 700 : 550, slide.Width);
            Assert.Equal(ok ? 1500 : 3000, slide.Interval);
            Assert.Equal(ok ? SlideMode.Automatic : SlideMode.Manual, slide.SlideMode);
            Assert.Equal(ok ? Color.Navy.ToArgb() : background.ToArgb(), slide.BackgroundColor.ToArgb());
            Assert.Equal(ok ? new Point(next.X + 30, next.Y - 40) : next, slide.NextButton.Location);
            Assert.Equal(ok ? "Go" : null, slide.NextButton.Text);
            Assert.Null(slide.FirstButton.Text);   // the shown default caption is not written back
            Assert.Equal(ok ? header.Width + 40 : header.Width, slide.PageHeader.Size.Width);
            Assert.Equal("Page {0}", slide.PageNumber.Text);
        }

        [Fact]
        public void AboutVerbShowsProductVersionAndLicenceState()
        {
            // Both component types get an About verb through their designers, and only the slide
            // also gets Design....
            foreach (IComponent component in new IComponent[] { new C1FlashMovie(), new C1FlashSlide() })
            {
                using (IDesigner designer = TypeDescriptor.CreateDesigner(component, typeof(IDesigner)))
                {
                    designer.Initialize(component);
                    Assert.Contains("About C1Flash...", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text));
                    Assert.Equal(component is C1FlashSlide, designer.Verbs.Cast<DesignerVerb>().Any(v => v.Text == "Design..."));
                }
                // The licensed type found is the component's own type, which the about box then
                // describes.
                Type type = RuntimeLicenseProvider.FindLicensedType(component);
                Assert.Equal(component.GetType(), type);
                using (var about = new AboutForm(type, null))
                {
                    about.Show();
                    Assert.Equal("About C1Flash", about.Text);
                    Assert.Equal("C1Flash", Find<Label>(about, "_lblProductName").Text);
                    Assert.Equal("version 2.0.20261.0", Find<Label>(about, "_lblProductVersion").Text);
                    Assert.Contains("2026", Find<Label>(about, "_lblCopyright").Text);
                    Assert.Equal("Activate", Find<Button>(about, "_btnActivate").Text);
                    // Just one control in the licence panel is visible, and for an unlicensed run
                    // its text starts with Not licensed.
                    var state = Find<Panel>(about, "_panelLicenseInfo").Controls.Cast<Control>().Single(c => c.Visible);
                    Assert.StartsWith("Not licensed.", state.Text);
                }
            }
        }

        [Fact]
        public void EntitiesShowAsTheirTypeNameAndExpandIntoTheirProperties()
        {
            var entity = new StaticText("a");
            // Entities use GenericTypeConverter: they show as their bracketed type name, cannot be
            // converted from a string, and expand into their properties.
            TypeConverter converter = TypeDescriptor.GetConverter(entity);
            Assert.IsType<GenericTypeConverter>(converter);
            Assert.Equal("[StaticText]", converter.ConvertToString(entity));
            Assert.False(converter.CanConvertFrom(typeof(string)));
            Assert.True(converter.GetPropertiesSupported());
            // Subset requires every listed property to be present; other properties may be present
            // too.
            Assert.Subset(new[] { "Visible", "Location", "Size", "Text", "Font", "ForeColor", "TextAlign" }.ToHashSet(),
                converter.GetProperties(entity).Cast<PropertyDescriptor>().Select(p => p.Name).ToHashSet());
        }

        [Fact]
        public void PanelScrollsSelectsTopmostAndClampsResizing()
        {
            var slide = new C1FlashSlide();
            using (var form = new Form { ClientSize = new Size(300, 200) })
            {
                // A 300 x 200 form is smaller than the default slide plus its margins, so both
                // scroll bars are needed.
                var panel = new SlideDesignerPanel(slide) { Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                var under = new UIButton(new Rectangle(100, 100, 60, 20), "under");
                var over = new UIButton(new Rectangle(120, 110, 60, 20), "over");
                panel.Elements.Add(under);
                panel.Elements.Add(over);
                var hBar = panel.Controls.OfType<HScrollBar>().Single();
                var vBar = panel.Controls.OfType<VScrollBar>().Single();

                // A 550 x 400 slide with its 10 pixel margins does not fit: both bars, ranges of the whole extent.
                Assert.True(hBar.Visible && vBar.Visible);
                // The 550 pixel slide plus two 10 pixel margins is 570 wide, so the range runs
                // from 0 to 569.
                Assert.Equal(569, hBar.Maximum);
                // A page is the client width left beside the vertical bar.
                Assert.Equal(300 - vBar.Width, hBar.LargeChange);

                // Scrolled by 100 both ways, the overlap at slide (125, 115) is at (35, 25) and picks the topmost.
                panel.OnHScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, 100));
                panel.OnVerticalScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, 100));
                Mouse(panel, "OnMouseDown", 35, 25);
                Mouse(panel, "OnMouseUp", 35, 25);
                Assert.Same(over, panel.SelectedElement);
                Assert.True(over.selected);

                // The selection ring is painted 3 pixels outside the element.
                using (var bmp = new Bitmap(panel.Width, panel.Height))
                {
                    panel.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    // Column 28 is just left of over's edge at panel x 30, inside the ring drawn
                    // around it.
                    Assert.Contains(Enumerable.Range(20, 20).Select(y => bmp.GetPixel(28, y).ToArgb()), c => c == Color.Black.ToArgb());
                }

                // Dragging the ring on the right far to the left stops at a width of 1.
                Drag(panel, new Point(10 - 100 + over.Right + 1, 10 - 100 + over.Top + 5), new Point(-200, 25));
                Assert.Equal(new Rectangle(120, 110, 1, 20), new Rectangle(over.Location, over.Size));

                // Hiding or removing the selected element drops it; a click on the empty slide selects nothing.
                over.Visible = false;
                Assert.Null(panel.SelectedElement);
                // Panel (25, 15) is slide (115, 105), which lies inside under only.
                Mouse(panel, "OnMouseDown", 25, 15);
                Assert.Same(under, panel.SelectedElement);
                // Removing the element clears both the panel's selection and the element's
                // selected flag.
                panel.Elements.Remove(under);
                Assert.Null(panel.SelectedElement);
                Assert.False(under.selected);
                panel.Elements.Add(under);
                // Panel (5, 5) is slide (95, 95), which is on the slide but outside every element.
                Mouse(panel, "OnMouseDown", 5, 5);
                Assert.Null(panel.SelectedElement);

                // A slide that fits hides the bars and scrolls back to the origin.
                panel.SetSlideSize(new Size(100, 100));
                Assert.False(hBar.Visible || vBar.Visible);
                Mouse(panel, "OnMouseDown", 10 + 105, 10 + 105);
                Assert.Same(under, panel.SelectedElement);
            }
        }

        [Fact]
        public void MessagePointsPackXInTheLowWordAndYInTheHighWord()
        {
            // -5 fills the low word as 0xFFFB, and 20 fills the high word as 0x0014.
            Assert.Equal(0x0014FFFB, (int)C1.C1Flash.Util.NativeMethods.PointToLParam(new Point(-5, 20)));
        }
    }
}
