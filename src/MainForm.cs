/*
 * A window that stacks six full-size panels in one area and, each time the shared controller
 * reports a new state, hides them all and shows at most one with that state's text. A read-only
 * rich text strip below holds the controller's status message, whose links open when clicked. The
 * constructor subscribes to state changes before the controller is started, and starting waits
 * until the form is first shown. State changes may come from any thread and are moved onto the UI
 * thread before any control is touched.
 */
using System.ComponentModel;
using CymeRel.Common;

namespace CymeRel
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
            Text = "OPC CymeRel " + Constants.Version.ToString(3);
            _statusLabel.Text = Controller.Instance.StatusBarMessage();
            // This runs after the text is assigned so the helper works on the controller's
            // message; clicks on the links it yields reach LinkClickedHandler.
            RichTextBoxHelper.MarkdownLinksToRtfLinks(_statusLabel);
            Controller.Instance.StateChange += StateChange;
            // Start is deferred to Shown so the handler above is already attached and the form is
            // on screen when the first state arrives.
            Shown += FormShown;
        }

        void FormShown(object? sender, System.EventArgs e)
        {
            Controller.Instance.Start();
        }

        /// <summary>
        /// The controller may raise this from a worker thread; BeginInvoke queues the same method
        /// on the UI thread without blocking the caller, and that queued call then finds
        /// InvokeRequired false.
        /// </summary>
        void StateChange(State newState)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new StateChangeEvent(StateChange), new object[] { newState });
                return;
            }
            // All panels share one docked area, so hiding every one first leaves only the panel
            // chosen below; Quit and any state not listed leave the area empty.
            HideControls();
            switch (newState)
            {
                case State.EnterLicense:
                    licenseControl.Show("Enter a new license key.\nLicences can be purchased [here](https://www.vendor.example/opc-cymerel/purchase/).");
                    break;
                case State.TrialExpired:
                    licenseControl.Show("The trial period has finished.\nEnter a license key to continue using the connector.\nLicences can be purchased [here](https://www.vendor.example/opc-cymerel/purchase/).");
                    break;
                case State.LicenseInvalid:
                    licenseControl.Show("Your current license is invalid.\nEnter a valid license key to continue using the connector.\nLicences can be purchased [here](https://www.vendor.example/opc-cymerel/purchase/).");
                    break;
                case State.VersionNotLicensed:
                    licenseControl.Show("This version of the connector was released after your license expired. Please reinstall an older version of the connector or enter a new license key. Licences can be purchased [here](https://www.vendor.example/opc-cymerel/purchase/).");
                    break;
                case State.ValidateLicense:
                    progressControl.Show("Validating license");
                    break;
                case State.LicenseValid:
                    messageControl.ShowOk("License added successfully");
                    break;
                case State.LicenseNotValid:
                    // This is the only state shown with both OK and Cancel; the choice goes back
                    // through MessageOK or MessageCancel.
                    messageControl.Show("Unable to validate this licence.\n\nPress OK to enter the license again or Cancel to quit.");
                    break;
                case State.OpcConfiguration:
                    opcConfigControl.Show();
                    break;
                case State.OpcAuthentication:
                    progressControl.Show("Authenticating with OPC... ");
                    break;
                case State.LoadOpcData:
                    progressControl.Show("Retrieving OPC projects... ");
                    break;
                case State.OpcExport:
                    progressControl.Show("Exporting from OPC... ");
                    break;
                case State.LoadVeldalinData:
                    progressControl.Show("Loading data from Veldalin... ");
                    break;
                case State.VeldalinAuthentication:
                // Both sign-in states share one progress text.
                case State.VeldalinImportAuthentication:
                    progressControl.Show("Signing in to Veldalin... ");
                    break;
                case State.AddProjectConfiguration:
                    projectConfigControl.Show();
                    break;
                case State.SelectProjectConfiguration:
                    projectSelectControl.Show();
                    break;
                case State.ProjectAndBaselineExport:
                    progressControl.Show("Exporting with baseline from OPC... ");
                    break;
                case State.VeldalinImport:
                    progressControl.Show("Sending to Veldalin... ");
                    break;
                case State.ProjectExportDone:
                    progressControl.ShowComplete("Succcessfully sent to Veldalin.");
                    break;
                case State.ExportFailedMessage:
                    messageControl.ShowOk("Export from OPC failed unexpectedly.\nPress OK to dismiss this message and try again.\n\nIf the error persists, please contact support@vendor.example.");
                    break;
                case State.OpcConfigurationNotValidMessage:
                    messageControl.ShowOk("Unable to connect to OPC using the supplied\nhostname, username, or password\n\nPress OK to dismiss this message and update your settings.\n\nIf this problem error persists, please contact support@vendor.example.");
                    break;
                case State.ErrorMessage:
                    messageControl.ShowOk("Unfortunately an error has occurred.\nPress OK to close this window and try again.\n\nIf the error persists, please contact support@vendor.example.");
                    break;
                case State.Quit:
                    // Quit ends the message loop instead of showing a panel.
                    Application.Exit();
                    break;
            }
        }

        /// <summary>
        /// Each panel hosted in the shared area must be listed here, or it could stay visible under
        /// the next one shown.
        /// </summary>
        void HideControls()
        {
            progressControl.Hide();
            messageControl.Hide();
            projectConfigControl.Hide();
            opcConfigControl.Hide();
            projectSelectControl.Hide();
            licenseControl.Hide();
        }


        /// <summary>
        /// The help caption button opens the product page in place of the standard help cursor.
        /// </summary>
        void HelpButtonHandler(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelled, so the form does not enter help mode and raise HelpRequested on the next click.
            e.Cancel = true;
            UrlHelper.OpenUrl("https://www.vendor.example/opc-cymerel/");
        }

        /// <summary>
        /// Raised, for example, by F1, and opens the same page as the help button.
        /// </summary>
        void HelpRequestedHandler(object? sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            UrlHelper.OpenUrl("https://www.vendor.example/opc-cymerel/");
        }

        /// <summary>
        /// The link text is the target produced by the link conversion done in the constructor.
        /// </summary>
        void LinkClickedHandler(object? sender, LinkClickedEventArgs e)
        {
            UrlHelper.OpenUrl(e.LinkText);
        }
    }
}
