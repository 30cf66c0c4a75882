/*
 * Dialog that lets the user pick a server environment from servers.xml when SQLQuery has none.
 * It lists the environments with the default one selected, and on OK can keep the choice as the
 * default in the user's servers.xml.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IWebClient
{
    /// <summary>
    /// IWebServers Class
    ///
    /// Description:                Environment picker shown by SQLQuery; ENV holds the choice.
    /// </summary>
    internal class IWebServers : Form
    {
        /// <summary>
        /// Never assigned by InitializeComponent, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.ListBox environmentList;
        private System.Windows.Forms.CheckBox defaultCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// Set by InitForm; okButton_Click writes the default through it, so InitForm has to run
        /// before the dialog is shown.
        /// </summary>
        private XmlLib xml;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.promptLabel = new System.Windows.Forms.Label();
            this.environmentList = new System.Windows.Forms.ListBox();
            this.defaultCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // promptLabel
            // 
            this.promptLabel.AutoSize = true;
            this.promptLabel.Location = new System.Drawing.Point(12, 9);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(160, 13);
            this.promptLabel.TabIndex = 0;
            this.promptLabel.Text = "Choose the server environment:";
            // 
            // environmentList
            // 
            this.environmentList.Location = new System.Drawing.Point(12, 28);
            this.environmentList.Name = "environmentList";
            this.environmentList.Size = new System.Drawing.Size(260, 95);
            this.environmentList.TabIndex = 1;
            // 
            // defaultCheckBox
            // 
            this.defaultCheckBox.AutoSize = true;
            this.defaultCheckBox.Location = new System.Drawing.Point(12, 132);
            this.defaultCheckBox.Name = "defaultCheckBox";
            this.defaultCheckBox.Size = new System.Drawing.Size(200, 17);
            this.defaultCheckBox.TabIndex = 2;
            this.defaultCheckBox.Text = "Always use this environment";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(116, 160);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(197, 160);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            // 
            // IWebServers
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 195);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.environmentList);
            this.Controls.Add(this.defaultCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IWebServers";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "I-Web Server Environment";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public IWebServers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists the environments of servers.xml and selects the default one, if any.
        /// </summary>
        internal void InitForm(XmlLib xml)
        {
            this.xml = xml;
            Dictionary<string, object> info = xml.GetEnvironmentInfo();
            // The casts expect GetEnvironmentInfo to hold an ArrayList of names under
            // "environments", a bool under "isDefaultEnv" and the name under "defaultEnv"; any
            // other shape throws InvalidCastException.
            foreach (string env in (ArrayList)info["environments"])
            {
                environmentList.Items.Add(env);
            }
            if ((bool)info["isDefaultEnv"])
            {
                // ListBox selects only an item equal to this value; a name not in the list leaves
                // nothing selected, so ENV stays null.
                environmentList.SelectedItem = info["defaultEnv"];
            }
        }

        /// <summary>
        /// The selected environment's name, or null when none is selected.
        /// </summary>
        internal string ENV
        {
            // Items are the strings that InitForm added, so the cast holds; with no selection
            // SelectedItem is null, and so is ENV.
            get { return (string)environmentList.SelectedItem; }
        }

        /// <summary>
        /// With the box ticked, the choice becomes the default in the user's servers.xml.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (defaultCheckBox.Checked)
            {
                // Runs in the click handler, so the file is updated before ShowDialog returns OK
                // and the caller reads ENV.
                xml.DefaultEnv = ENV;
            }
        }
    }
}
