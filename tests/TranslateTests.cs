/*
 * Drives the translation editor end to end. Edit starts a timer and calls Translate.Edit, and the
 * timer's ticks act on the form while it is shown. The first tick that finds a visible Translate
 * form stops the timer. It then locates the QuickTranslation panel, its grid and its default text
 * box, and hands them to the test's action, which fills rows and presses OK or Cancel. The asserts
 * then check what the map holds.
 */
namespace BraveNex.Tests
{
    using System.Linq;
    using System.Windows.Forms;
    using BraveNex.Glove.Library;
    using Xunit;

    // Runs under Xvfb: a timer drives the dialog that Translate.Edit shows.
    public class TranslateTests
    {
        static DialogResult Edit(xlgMapTableColumn column, System.Action<Form, DataGridView, TextBox> drive)
        {
            // A Windows Forms timer ticks on the UI thread, so the handler can touch the form
            // while Edit is running.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.OfType<Translate>().FirstOrDefault();
                // Early ticks can come before the form exists or is shown; they do nothing, and
                // the timer keeps running.
                if (form == null || !form.Visible)
                    return;
                timer.Stop();
                Control panel = form.Controls.OfType<QuickTranslation>().Single();
                // panel.Controls[1] is the bottom panel, added second in InitializeComponent, and
                // it holds the default text box.
                drive(form, panel.Controls.OfType<DataGridView>().Single(), panel.Controls[1].Controls.OfType<TextBox>().Single());
            };
            timer.Start();
            DialogResult result = Translate.Edit(column);
            timer.Dispose();
            return result;
        }

        [Fact]
        public void OkStoresTheRowsThatHaveAnIn()
        {
            xlgMap map = MapTests.Mapped();
            xlgMapTableColumn name = map.Find("tblLeft").Find("name");
            DialogResult result = Edit(name, (form, grid, defaultText) =>
            {
                grid.Rows.Add("M", "Mister", null, "title");
                // This row has no In and must be dropped, so only M and F are expected, in grid
                // order.
                grid.Rows.Add(null, "lost");
                grid.Rows.Add("F", "Miss");
                defaultText.Text = "unknown";
                form.AcceptButton.PerformClick();
            });

            Assert.Equal(DialogResult.OK, result);
            xlgMapTranslation translation = map.FindTranslation("L.Left.Name");
            Assert.NotNull(translation);
            Assert.Equal(new[] { "M", "F" }, translation.Items.Select(item => item.In));
            Assert.Equal("Mister", translation["M"].Out);
            Assert.Equal("title", translation["M"].Note);
            Assert.Equal("unknown", translation.Default);
            // Returns comes from the left column's C# type, string for name, and Switch comes from
            // the column's generated right side.
            Assert.Equal("string", translation.Returns);
            Assert.Equal(name.RightSide, translation.Switch);
        }

        [Fact]
        public void CancelAddsNoTranslation()
        {
            xlgMap map = MapTests.Mapped();
            DialogResult result = Edit(map.Find("tblLeft").Find("qty"), (form, grid, defaultText) =>
            {
                grid.Rows.Add("1", "one");
                form.CancelButton.PerformClick();
            });

            Assert.Equal(DialogResult.Cancel, result);
            // The map has no translations because only OK adds one.
            Assert.Empty(map.Translations);
        }
    }
}
