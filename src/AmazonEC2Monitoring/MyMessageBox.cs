/*
 * Borderless modal message dialog with a coloured header, a close icon and an OK button, shown
 * through the static show method. show builds a new form, puts the text into the message label and
 * blocks in ShowDialog until the close icon or OK calls Close, then disposes the form. The paint
 * handlers draw one-pixel borders, and the mouse handlers swap images to give hover and press
 * feedback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AmazonEC2Monitoring
{
    public class MyMessageBox : Form
    {
        private System.Windows.Forms.TableLayoutPanel windowTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel headerTableLayout;
        private System.Windows.Forms.TableLayoutPanel buttonTableLayoutPanel;
        private System.Windows.Forms.PictureBox closePictureBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Label titleLabel;

        private System.ComponentModel.IContainer components = null;
        public MyMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lays the window out as a one-column table of three rows (header, message and a 39-pixel
        /// button row); the two percentage rows split the rest roughly one third to two thirds.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyMessageBox));
            this.windowTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.headerTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.closePictureBox = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.buttonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.okButton = new System.Windows.Forms.Button();
            this.messageLabel = new System.Windows.Forms.Label();
            this.windowTableLayoutPanel.SuspendLayout();
            this.headerTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.closePictureBox)).BeginInit();
            this.buttonTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // windowTableLayoutPanel
            // 
            this.windowTableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.windowTableLayoutPanel.BackColor = System.Drawing.Color.White;
            this.windowTableLayoutPanel.ColumnCount = 1;
            this.windowTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.windowTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.windowTableLayoutPanel.Controls.Add(this.headerTableLayout, 0, 0);
            this.windowTableLayoutPanel.Controls.Add(this.buttonTableLayoutPanel, 0, 2);
            this.windowTableLayoutPanel.Controls.Add(this.messageLabel, 0, 1);
            this.windowTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.windowTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.windowTableLayoutPanel.Name = "windowTableLayoutPanel";
            this.windowTableLayoutPanel.RowCount = 3;
            this.windowTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32.69231F));
            this.windowTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 67.30769F));
            this.windowTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.windowTableLayoutPanel.Size = new System.Drawing.Size(401, 144);
            this.windowTableLayoutPanel.TabIndex = 0;
            this.windowTableLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.windowTableLayoutPanel_Paint);
            // 
            // headerTableLayout
            // 
            this.headerTableLayout.BackColor = System.Drawing.Color.FromArgb(119, 154, 175);
            this.headerTableLayout.ColumnCount = 2;
            this.headerTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 90F));
            this.headerTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.headerTableLayout.Controls.Add(this.closePictureBox, 1, 0);
            this.headerTableLayout.Controls.Add(this.titleLabel, 0, 0);
            this.headerTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.headerTableLayout.Location = new System.Drawing.Point(1, 1);
            this.headerTableLayout.Margin = new System.Windows.Forms.Padding(1);
            this.headerTableLayout.Name = "headerTableLayout";
            this.headerTableLayout.RowCount = 1;
            this.headerTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.headerTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.headerTableLayout.Size = new System.Drawing.Size(399, 32);
            this.headerTableLayout.TabIndex = 0;
            this.headerTableLayout.Paint += new System.Windows.Forms.PaintEventHandler(this.headerTableLayout_Paint);
            // 
            // closePictureBox
            // 
            this.closePictureBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.closePictureBox.Image = cloudproviderimage.Properties.Resources.Close_icon1;
            this.closePictureBox.Location = new System.Drawing.Point(374, 6);
            this.closePictureBox.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.closePictureBox.Name = "closePictureBox";
            this.closePictureBox.Size = new System.Drawing.Size(22, 19);
            this.closePictureBox.TabIndex = 0;
            this.closePictureBox.TabStop = false;
            this.closePictureBox.MouseLeave += new System.EventHandler(this.closePictureBox_MouseLeave);
            this.closePictureBox.Click += new System.EventHandler(this.closePictureBox_Click);
            this.closePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.closePictureBox_MouseDown);
            this.closePictureBox.MouseHover += new System.EventHandler(this.closePictureBox_MouseHover);
            this.closePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.closePictureBox_MouseUp);
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.ForeColor = System.Drawing.Color.White;
            this.titleLabel.Location = new System.Drawing.Point(3, 6);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(67, 20);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Message";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonTableLayoutPanel
            // 
            this.buttonTableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.buttonTableLayoutPanel.ColumnCount = 1;
            this.buttonTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.00504F));
            this.buttonTableLayoutPanel.Controls.Add(this.okButton, 0, 0);
            this.buttonTableLayoutPanel.Location = new System.Drawing.Point(1, 107);
            this.buttonTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1);
            this.buttonTableLayoutPanel.Name = "buttonTableLayoutPanel";
            this.buttonTableLayoutPanel.RowCount = 1;
            this.buttonTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.buttonTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.buttonTableLayoutPanel.Size = new System.Drawing.Size(397, 33);
            this.buttonTableLayoutPanel.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Image = cloudproviderimage.Properties.Resources.Ok;
            this.okButton.Location = new System.Drawing.Point(162, 5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(73, 23);
            this.okButton.TabIndex = 0;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.MouseLeave += new System.EventHandler(this.okButton_MouseLeave);
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.okButton.MouseHover += new System.EventHandler(this.okButton_MouseHover);
            this.okButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.okButton_MouseUp);
            // 
            // messageLabel
            // 
            this.messageLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.messageLabel.AutoSize = true;
            this.messageLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.messageLabel.Location = new System.Drawing.Point(210, 60);
            this.messageLabel.Margin = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(0, 17);
            this.messageLabel.TabIndex = 2;
            this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MyMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 144);
            this.ControlBox = false;
            this.Controls.Add(this.windowTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(502, 31);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MyMessageBox";
            this.ShowIcon = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Message";
            this.windowTableLayoutPanel.ResumeLayout(false);
            this.windowTableLayoutPanel.PerformLayout();
            this.headerTableLayout.ResumeLayout(false);
            this.headerTableLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.closePictureBox)).EndInit();
            this.buttonTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void headerTableLayout_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Width-1 keeps the right edge inside the panel, because DrawRectangle covers width
            // plus one pixels; Height-2 pulls the bottom line up one more pixel.
            g.DrawRectangle(Pens.White, headerTableLayout.ClientRectangle.X, headerTableLayout.ClientRectangle.Y, headerTableLayout.ClientRectangle.Width-1, headerTableLayout.ClientRectangle.Height - 2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static MyMessageBox messagebox;
        //
        //Method:show----parameters:string txtMessage-text which wants to display at the console which is general message
        public static void show(string txtMessage)
        {
            // Each call builds a new box and replaces the one held in the static field. ShowDialog
            // blocks the caller until the box is closed; the closed box is then disposed.
            messagebox = new MyMessageBox();
            // messageLabel is AutoSize and anchored to no side, so longer text widens it around
            // the centre of its cell instead of wrapping.
            messagebox.messageLabel.Text = txtMessage;
            messagebox.ShowDialog();
            messagebox.Dispose();
        }

        //
        //method:closePictureBox_Click---for handling the close(x) button click
        private void closePictureBox_Click(object sender, EventArgs e)
        {
            // Closing ends the ShowDialog call in show, which then disposes the form.
            Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void windowTableLayoutPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.DrawRectangle(Pens.Blue, windowTableLayoutPanel.ClientRectangle.X, windowTableLayoutPanel.ClientRectangle.Y, windowTableLayoutPanel.ClientRectangle.Width - 1, windowTableLayoutPanel.ClientRectangle.Height - 1);
        }

        /// <summary>
        /// Hover and mouse-up both show the highlighted image and leaving restores the plain one;
        /// the OK button has no pressed image.
        /// </summary>
        private void okButton_MouseHover(object sender, EventArgs e)
        {
            okButton.Image = cloudproviderimage.Properties.Resources.Ok_Rover;
        }

        private void okButton_MouseLeave(object sender, EventArgs e)
        {
            okButton.Image = cloudproviderimage.Properties.Resources.Ok;
        }


        private void okButton_MouseUp(object sender, MouseEventArgs e)
        {
            okButton.Image = cloudproviderimage.Properties.Resources.Ok_Rover;
        }

        private void closePictureBox_MouseHover(object sender, EventArgs e)
        {
            this.closePictureBox.Image = cloudproviderimage.Properties.Resources.Close1_MOver;
        }

        /// <summary>
        /// The close icon has a third, pressed image for mouse-down; mouse-up returns to the hover
        /// image until the pointer leaves.
        /// </summary>
        private void closePictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            this.closePictureBox.Image = cloudproviderimage.Properties.Resources.Close1_MClick;
        }

        private void closePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            this.closePictureBox.Image = cloudproviderimage.Properties.Resources.Close1_MOver;
        }

        private void closePictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.closePictureBox.Image = cloudproviderimage.Properties.Resources.Close_icon1;
        }

    }
}
