/*
 * A WinForms popup that hosts the WPF Members control in an ElementHost. While it lives it listens
 * to the app-wide UI event and closes itself when the meeting or video is left. Closing for any
 * reason, including deactivation, disposes it, and disposing removes the event handler. When
 * shown, it shifts left by its own width and down by TargetControl's height from where it was
 * placed, so TargetControl must be set before Show.
 */
namespace CalviVel.Views.Video
{
    using System;
    using System.Windows.Forms;

    using InkPad.Protocol;

    using Logger = CalviVel.Utility.GlobalLogger;

    public class MembersPopup : Form
    {
        private Members m;
        private Control targetControl;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Integration.ElementHost elementHost1;

        public MembersPopup()
        {
            InitializeComponent();
            // Subscribes to a static event, which keeps this form reachable until UnregisterEvent
            // runs in Dispose.
            RegisterEvent();

            m = new Members();
            elementHost1.Child = m;

            this.Shown += Popup_Shown;
            // Disposing on close is what detaches the UI event handler.
            this.FormClosed += (d, e) => 
            {
                this.Dispose();
            };
            this.Deactivate += Popup_Deactivate;
        }

        private void RegisterEvent()
        {
            CalviVel.Utility.EventDispatch.UIEvent += this.ProcessUIEvent;
        }

        private void UnregisterEvent()
        {
            CalviVel.Utility.EventDispatch.UIEvent -= this.ProcessUIEvent;
        }

        /// <summary>The list belongs to the meeting: leaving it closes the popup.</summary>
        private void ProcessUIEvent(CalviVel.Utility.UIEventArgs e)
        {
            if (e.Type == CalviVel.Utility.UIEventType.ExitMeeting || e.Type == CalviVel.Utility.UIEventType.ExitVideo)
            {
                // BeginInvoke queues Close on the form's own thread and returns at once, so the
                // event may be raised from another thread.
                this.BeginInvoke(new Action(this.Close));
            }
        }

        void Popup_Shown(object sender, EventArgs e)
        {
            try
            {
                // Off the primary screen the location is first made relative to that screen's
                // working area. Example: on the primary screen, Location (500, 100), Width 300 and
                // a TargetControl height of 30 give (200, 130). A null TargetControl throws here
                // and is only logged.
                var p = 0 == System.Windows.Forms.Screen.FromControl(this).DeviceName.CompareTo(System.Windows.Forms.Screen.PrimaryScreen.DeviceName) ?
                            Location :
                            Location - new System.Drawing.Size(System.Windows.Forms.Screen.FromControl(this).WorkingArea.Location);
                this.Location = new System.Drawing.Point(p.X - this.Width, p.Y + TargetControl.Height);
            }
            catch (Exception ex)
            {
                Logger.LogMessagePivot(ex.StackTrace);
            }
        }

        void Popup_Deactivate(object sender, EventArgs e)
        {
            // A click elsewhere closes the popup.
            this.Close();
        }

        public string TargetSession { get; set; }

        public Control TargetControl 
        { 
            get 
            {
                return targetControl;
            }
            set
            {
                targetControl = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                UnregisterEvent();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ElementHost fills the client area; its Child is set afterwards in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(292, 266);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // MembersPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.elementHost1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MembersPopup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
    }
}
