/*
 * Drives the licence window and its proxy window from the ribbon and checks how each licence
 * request's failure is reported in the window's status box and reflected on the ribbon. Each test
 * opens the window through the ribbon's button9 inside AddIn.Run, which disposes leftover forms
 * afterwards, so no window carries over into the next test. A second button9 click closes the
 * window, and the add-in tracks both windows with the isForm2Open and isformproxyOpen flags. Input
 * prompts are answered through Dialogs.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ExcelAddIn2.Language;
using softworkz;
using Xunit;

namespace ExcelAddIn2.Tests
{
    public class LicenceTests
    {
        private static Form2 OpenLicenceWindow()
        {
            AddIn.Start();
            Globals.Ribbons.Ribbon1.button9.PerformClick();
            // Single fails when the click opened no licence window or more than one.
            return Application.OpenForms.OfType<Form2>().Single();
        }

        private static void Click(Form form, string button)
        {
            AddIn.Find<Button>(form, button).PerformClick();
        }

        private static string Status(Form form)
        {
            return AddIn.Find<TextBox>(form, "license_status").Text;
        }

        [Fact]
        public void TheLicenceWindowOpensAndClosesFromTheRibbon()
        {
            AddIn.Run(() =>
            {
                Form2 form = OpenLicenceWindow();

                // A fresh start shows the three licensing buttons and hides deactivation.
                Assert.True(form.Visible);
                Assert.Equal(strings.LicenseStatus, Status(form));
                Assert.True(AddIn.Find<Button>(form, "btnEvaluation").Visible && AddIn.Find<Button>(form, "btnActivate").Visible && AddIn.Find<Button>(form, "btnOffNet").Visible);
                Assert.False(AddIn.Find<Button>(form, "btndeactivate").Visible);

                // The second click disposes the window rather than hiding it, and clears the open
                // flag.
                Globals.Ribbons.Ribbon1.button9.PerformClick();
                Assert.True(form.IsDisposed);
                Assert.False(Globals.ThisAddIn.isForm2Open);
            });
        }

        [Fact]
        public void TheTrialIsRefused()
        {
            AddIn.Run(() =>
            {
                Form2 form = OpenLicenceWindow();

                Click(form, "btnEvaluation");

                // Evaluation reports the code and then the error text on a new line, and button8
                // stays disabled after the refusal.
                Assert.Equal("Response Code (" + DNA.Refused + ")\n" + DNA.DNA_Error(DNA.Refused), Status(form));
                Assert.False(Globals.Ribbons.Ribbon1.button8.Enabled);
            });
        }

        [Fact]
        public void ActivationKeepsTheOldClientFileAndIsRefusedOrCancelled()
        {
            AddIn.Run(() =>
            {
                Form2 form = OpenLicenceWindow();
                // An earlier client file, so the test can see what activation does with it.
                File.WriteAllText(ThisAddIn.LicPath, "old");

                // The first activation gets a code and is refused; the second prompt is cancelled
                // with null and reports code 98. Unlike evaluation, these messages have no line
                // break between code and text.
                using (new Dialogs("ACTIVATION-CODE", null))
                {
                    Click(form, "btnActivate");
                    Assert.Equal("Response Code (" + DNA.Refused + ")" + DNA.DNA_Error(DNA.Refused), Status(form));
                    Assert.True(AddIn.Find<Button>(form, "btnEvaluation").Visible);

                    Click(form, "btnActivate");
                    Assert.Equal("Response Code (98)" + DNA.DNA_Error(98), Status(form));
                }
                Assert.False(File.Exists(ThisAddIn.LicPath));
                // The old file is moved aside with "_1" before its extension, turning name.ext
                // into name_1.ext in the same folder, and no new client file is left after the
                // refusals.
                Assert.Equal("old", File.ReadAllText(Path.Combine(AddIn.Folder, Path.GetFileNameWithoutExtension(ThisAddIn.LicPath) + "_1" + Path.GetExtension(ThisAddIn.LicPath))));
                Assert.False(Globals.Ribbons.Ribbon1.button6.Enabled);
            });
        }

        [Fact]
        public void OfflineActivationCannotComplete()
        {
            AddIn.Run(() =>
            {
                Form2 form = OpenLicenceWindow();

                using (new Dialogs("ACTIVATION-CODE"))
                {
                    Click(form, "btnOffNet");
                }

                Assert.StartsWith("Could not complete the OffNet Activation", Status(form));
                // The offline message starts with a fixed sentence and ends with the refused code
                // and its error text.
                Assert.EndsWith("(" + DNA.Refused + ")\n" + DNA.DNA_Error(DNA.Refused), Status(form));
            });
        }

        [Fact]
        public void TheProxySettingIsHandedToTheLicenceClient()
        {
            AddIn.Run(() =>
            {
                Form2 form = OpenLicenceWindow();

                Click(form, "btnProxy");
                FormProxy proxy = Application.OpenForms.OfType<FormProxy>().Single();
                Assert.True(Globals.ThisAddIn.isformproxyOpen);
                AddIn.Find<TextBox>(proxy, "tbProxy").Text = "proxy.example:8080";
                // Save hands the typed text to DNA.Properties under "Proxy", then disposes the
                // proxy window and clears its flag.
                Click(proxy, "btnSave");

                Assert.Equal("proxy.example:8080", DNA.Properties["Proxy"]);
                Assert.True(proxy.IsDisposed);
                Assert.False(Globals.ThisAddIn.isformproxyOpen);

                Click(form, "btnProxy");
                proxy = Application.OpenForms.OfType<FormProxy>().Single();
                // A second btnProxy click while the proxy window is open closes it.
                Click(form, "btnProxy");
                Assert.True(proxy.IsDisposed);

                // The proxy window closes with its licence window, and a new licence window opens
                // a new one.
                Click(form, "btnProxy");
                proxy = Application.OpenForms.OfType<FormProxy>().Single();
                // Closing the licence window disposes its proxy window; reopening it and clicking
                // btnProxy creates a live one again.
                Globals.Ribbons.Ribbon1.button9.PerformClick();
                Assert.True(proxy.IsDisposed);
                Globals.Ribbons.Ribbon1.button9.PerformClick();
                Click(Application.OpenForms.OfType<Form2>().Single(), "btnProxy");
                Assert.False(Application.OpenForms.OfType<FormProxy>().Single().IsDisposed);
            });
        }
    }
}
