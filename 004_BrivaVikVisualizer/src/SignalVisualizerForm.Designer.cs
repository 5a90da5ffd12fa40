namespace BrivaVik.Visualizer
{
	partial class SignalVisualizerForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			BrivaVik.Controls.Grid grid1 = new BrivaVik.Controls.Grid();
			BrivaVik.Ranges.RangeD rangeD1 = new BrivaVik.Ranges.RangeD();
			BrivaVik.Ranges.RangeD rangeD2 = new BrivaVik.Ranges.RangeD();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalVisualizerForm));
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.signalView = new BrivaVik.Controls.SignalView();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.buttonOpen = new System.Windows.Forms.ToolStripButton();
			this.buttonSave = new System.Windows.Forms.ToolStripButton();
			this.buttonSaveAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonZoom = new System.Windows.Forms.ToolStripButton();
			this.buttonPan = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.buttonZoomFull = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Location = new System.Drawing.Point(0, 333);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(586, 22);
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// signalView
			// 
			this.signalView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.signalView.AutoScale = false;
			this.signalView.AutoScaleX = false;
			this.signalView.AutoScaleY = false;
			this.signalView.BackColor = System.Drawing.SystemColors.Window;
			this.signalView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.signalView.ChannelBackColor = System.Drawing.Color.White;
			this.signalView.ChannelCount = 1;
			this.signalView.ChannelLayout = BrivaVik.Controls.SignalView.ChannelLayouts.Overlay;
			grid1.Color = System.Drawing.Color.LightGray;
			grid1.Visible = true;
			this.signalView.Grid = grid1;
			this.signalView.GridVisible = true;
			this.signalView.Location = new System.Drawing.Point(0, 25);
			this.signalView.Margin = new System.Windows.Forms.Padding(0);
			this.signalView.MouseMode = BrivaVik.Controls.SignalView.MouseModes.Pan;
			this.signalView.MouseZooming = System.Windows.Forms.ScrollBars.None;
			this.signalView.Name = "signalView";
			this.signalView.Padding = new System.Windows.Forms.Padding(5);
			rangeD1.High = 1D;
			rangeD1.Length = 1D;
			rangeD1.Low = 0D;
			this.signalView.RangeX = rangeD1;
			rangeD2.High = 1D;
			rangeD2.Length = 1D;
			rangeD2.Low = 0D;
			this.signalView.RangeY = rangeD2;
			this.signalView.ShowXAxis = true;
			this.signalView.ShowYAxis = false;
			this.signalView.Signal = null;
			this.signalView.Size = new System.Drawing.Size(586, 308);
			this.signalView.TabIndex = 3;
			this.signalView.Text = "signalView1";
			this.signalView.XAxisColor = System.Drawing.SystemColors.ControlText;
			this.signalView.YAxisCount = 0;
			this.signalView.MouseModeChanged += new System.EventHandler(this.signalView_OnMouseModeChanged);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonOpen,
            this.buttonSave,
            this.buttonSaveAll,
            this.toolStripSeparator1,
            this.buttonPan,
            this.buttonZoom,
            this.buttonZoomFull,
            this.toolStripSeparator2});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(586, 25);
			this.toolStrip1.TabIndex = 4;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// buttonOpen
			// 
			this.buttonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonOpen.Image = global::BrivaVik.Visualizer.Properties.Resources.menu_file_open;
			this.buttonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.Size = new System.Drawing.Size(23, 22);
			this.buttonOpen.Text = "Open";
			this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSave.Image = global::BrivaVik.Visualizer.Properties.Resources.menu_file_save;
			this.buttonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(23, 22);
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonSaveAll
			// 
			this.buttonSaveAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonSaveAll.Image = global::BrivaVik.Visualizer.Properties.Resources.menu_file_saveall;
			this.buttonSaveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonSaveAll.Name = "buttonSaveAll";
			this.buttonSaveAll.Size = new System.Drawing.Size(23, 22);
			this.buttonSaveAll.Text = "toolStripButton1";
			this.buttonSaveAll.Click += new System.EventHandler(this.buttonSaveAll_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// buttonZoom
			// 
			this.buttonZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonZoom.Image = global::BrivaVik.Visualizer.Properties.Resources.menu_view_zoom;
			this.buttonZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonZoom.Name = "buttonZoom";
			this.buttonZoom.Size = new System.Drawing.Size(23, 22);
			this.buttonZoom.Text = "Zoom";
			this.buttonZoom.Click += new System.EventHandler(this.buttonZoom_Click);
			// 
			// buttonPan
			// 
			this.buttonPan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.buttonPan.Image = global::BrivaVik.Visualizer.Properties.Resources.menu_view_pan;
			this.buttonPan.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonPan.Name = "buttonPan";
			this.buttonPan.Size = new System.Drawing.Size(23, 22);
			this.buttonPan.Text = "Pan";
			this.buttonPan.Click += new System.EventHandler(this.buttonPan_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// buttonZoomFull
			// 
			this.buttonZoomFull.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.buttonZoomFull.Image = ((System.Drawing.Image)(resources.GetObject("buttonZoomFull.Image")));
			this.buttonZoomFull.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.buttonZoomFull.Name = "buttonZoomFull";
			this.buttonZoomFull.Size = new System.Drawing.Size(40, 22);
			this.buttonZoomFull.Text = "100%";
			this.buttonZoomFull.Click += new System.EventHandler(this.buttonZoomFull_Click);
			// 
			// SignalVisualizerForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(586, 355);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.signalView);
			this.Controls.Add(this.statusStrip1);
			this.Name = "SignalVisualizerForm";
			this.Text = "SignalVisualizerForm";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.StatusStrip statusStrip1;
		private BrivaVik.Controls.SignalView signalView;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton buttonZoom;
		private System.Windows.Forms.ToolStripButton buttonPan;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton buttonOpen;
		private System.Windows.Forms.ToolStripButton buttonSave;
		private System.Windows.Forms.ToolStripButton buttonSaveAll;
		private System.Windows.Forms.ToolStripButton buttonZoomFull;
	}
}
