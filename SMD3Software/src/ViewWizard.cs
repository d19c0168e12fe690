using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SMD3_Software
{
    /// <summary>
    /// New-project wizard: the system name (pg1), the port search (pg3) and the device list (pg4).
    /// ViewMain reads projectCreated, pg1.projectname and pg4.datagrid after ShowDialog returns.
    /// </summary>
    public class ViewWizard : Form
    {
        public bool projectCreated;
        public WizardPg1 pg1;
        public WizardPg3 pg3 = new WizardPg3();
        public WizardPg4 pg4 = new WizardPg4();

        private List<UserControl> pages = new List<UserControl>();
        private int page;

        private Label lblTitle;
        private Panel pagePanel;
        private Panel buttonPanel;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;
        private Button btnCancel;

        public ViewWizard() : this(true)
        {
        }

        /// <summary>
        /// Without the name page the wizard starts at the port search, as AddDevice does.
        /// </summary>
        protected ViewWizard(bool askName)
        {
            InitializeComponent();
            if (askName)
            {
                pg1 = new WizardPg1();
                pages.Add(pg1);
            }
            pages.Add(pg3);
            pages.Add(pg4);
        }

        /// <summary>
        /// The first page is entered when the dialog is shown, so the search page's worker starts
        /// only once its grid has a window to update.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ShowPage(0);
        }

        /// <summary>
        /// Entering the search page starts its worker; leaving it stops every PortSearch so that
        /// the ports are free. Entering the device list appends the units that the searches found
        /// and that it does not list yet.
        /// </summary>
        private void ShowPage(int index)
        {
            if (pagePanel.Controls.Contains(pg3) && pages[index] != pg3)
                StopSearches();
            page = index;
            pagePanel.Controls.Clear();
            pages[page].Dock = DockStyle.Fill;
            pagePanel.Controls.Add(pages[page]);

            if (pages[page] == pg1)
                lblTitle.Text = "New project: name the system";
            else if (pages[page] == pg3)
            {
                lblTitle.Text = "Search for connected devices";
                foreach (PortSearch portSearch in pg3.portSearches)
                    portSearch.BgwStart();
                pg3.BgwStart();
            }
            else
            {
                lblTitle.Text = "Devices of the project";
                List<string> listed = pg4.datagrid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToList();
                pg4.portSearches = pg3.portSearches.Where(s => s.serial != "" && !listed.Contains(s.serial)).ToList();
                pg4.initDatagrid();
            }

            btnBack.Enabled = page > 0;
            btnNext.Enabled = page < pages.Count - 1;
            btnFinish.Enabled = page == pages.Count - 1;
        }

        private void StopSearches()
        {
            pg3.BgwStop();
            foreach (PortSearch portSearch in pg3.portSearches)
                portSearch.Stop();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            ShowPage(page - 1);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            ShowPage(page + 1);
        }

        /// <summary>
        /// Commits a cell still being edited, so that ViewMain reads the typed name, port or baud.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            pg4.datagrid.EndEdit();
            projectCreated = true;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            projectCreated = false;
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// However the wizard closes (Finish, Cancel or the window's close box), every ident light
        /// is turned off and no search keeps a port busy.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel)
                return;
            StopSearches();
            pg4.InterruptIdentify();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.pagePanel = new Panel();
            this.buttonPanel = new Panel();
            this.btnBack = new Button();
            this.btnNext = new Button();
            this.btnFinish = new Button();
            this.btnCancel = new Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Padding(10, 0, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(604, 40);
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pagePanel
            // 
            this.pagePanel.Dock = DockStyle.Fill;
            this.pagePanel.Name = "pagePanel";
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.btnBack);
            this.buttonPanel.Controls.Add(this.btnNext);
            this.buttonPanel.Controls.Add(this.btnFinish);
            this.buttonPanel.Controls.Add(this.btnCancel);
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(604, 45);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(248, 10);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(80, 25);
            this.btnBack.Text = "< Back";
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(334, 10);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(80, 25);
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Location = new System.Drawing.Point(420, 10);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(80, 25);
            this.btnFinish.Text = "Finish";
            this.btnFinish.Click += new EventHandler(this.btnFinish_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(512, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ViewWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(604, 338);
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewWizard";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New project";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
