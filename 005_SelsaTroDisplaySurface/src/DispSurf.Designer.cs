using System.ComponentModel;

namespace SelsaTro.DisplaySurface
{
    partial class DispSurf
    {
        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DispSurf));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.zoomToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom5MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom10MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom25MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom50MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom100MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom200MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom400MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoom800MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.paletteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grayScaleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertedGrayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rainbowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contoursMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colorBitsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.randomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomToolStripMenuItem1,
            this.paletteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // zoomToolStripMenuItem1
            // 
            this.zoomToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoom5MenuItem,
            this.zoom10MenuItem,
            this.zoom25MenuItem,
            this.zoom50MenuItem,
            this.zoom100MenuItem,
            this.zoom200MenuItem,
            this.zoom400MenuItem,
            this.zoom800MenuItem});
            this.zoomToolStripMenuItem1.Name = "zoomToolStripMenuItem1";
            resources.ApplyResources(this.zoomToolStripMenuItem1, "zoomToolStripMenuItem1");
            // 
            // zoom5MenuItem
            // 
            this.zoom5MenuItem.Name = "zoom5MenuItem";
            resources.ApplyResources(this.zoom5MenuItem, "zoom5MenuItem");
            this.zoom5MenuItem.Click += new System.EventHandler(this.zoom5MenuItem_Click);
            // 
            // zoom10MenuItem
            // 
            this.zoom10MenuItem.Name = "zoom10MenuItem";
            resources.ApplyResources(this.zoom10MenuItem, "zoom10MenuItem");
            this.zoom10MenuItem.Click += new System.EventHandler(this.zoom10MenuItem_Click);
            // 
            // zoom25MenuItem
            // 
            this.zoom25MenuItem.Name = "zoom25MenuItem";
            resources.ApplyResources(this.zoom25MenuItem, "zoom25MenuItem");
            this.zoom25MenuItem.Click += new System.EventHandler(this.zoom25MenuItem_Click);
            // 
            // zoom50MenuItem
            // 
            this.zoom50MenuItem.Name = "zoom50MenuItem";
            resources.ApplyResources(this.zoom50MenuItem, "zoom50MenuItem");
            this.zoom50MenuItem.Click += new System.EventHandler(this.zoom50MenuItem_Click);
            // 
            // zoom100MenuItem
            // 
            this.zoom100MenuItem.Name = "zoom100MenuItem";
            resources.ApplyResources(this.zoom100MenuItem, "zoom100MenuItem");
            this.zoom100MenuItem.Click += new System.EventHandler(this.zoom100MenuItem_Click);
            // 
            // zoom200MenuItem
            // 
            this.zoom200MenuItem.Name = "zoom200MenuItem";
            resources.ApplyResources(this.zoom200MenuItem, "zoom200MenuItem");
            this.zoom200MenuItem.Click += new System.EventHandler(this.zoom200MenuItem_Click);
            // 
            // zoom400MenuItem
            // 
            this.zoom400MenuItem.Name = "zoom400MenuItem";
            resources.ApplyResources(this.zoom400MenuItem, "zoom400MenuItem");
            this.zoom400MenuItem.Click += new System.EventHandler(this.zoom400MenuItem_Click);
            // 
            // zoom800MenuItem
            // 
            this.zoom800MenuItem.Name = "zoom800MenuItem";
            resources.ApplyResources(this.zoom800MenuItem, "zoom800MenuItem");
            this.zoom800MenuItem.Click += new System.EventHandler(this.zoom800MenuItem_Click);
            // 
            // paletteToolStripMenuItem
            // 
            this.paletteToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.grayScaleMenuItem,
            this.invertedGrayMenuItem,
            this.rainbowMenuItem,
            this.contoursMenuItem,
            this.colorBitsMenuItem,
            this.randomMenuItem});
            this.paletteToolStripMenuItem.Name = "paletteToolStripMenuItem";
            resources.ApplyResources(this.paletteToolStripMenuItem, "paletteToolStripMenuItem");
            // 
            // grayScaleMenuItem
            // 
            this.grayScaleMenuItem.Name = "grayScaleMenuItem";
            resources.ApplyResources(this.grayScaleMenuItem, "grayScaleMenuItem");
            this.grayScaleMenuItem.Click += new System.EventHandler(this.grayScaleMenuItem_Click);
            // 
            // invertedGrayMenuItem
            // 
            this.invertedGrayMenuItem.Name = "invertedGrayMenuItem";
            resources.ApplyResources(this.invertedGrayMenuItem, "invertedGrayMenuItem");
            this.invertedGrayMenuItem.Click += new System.EventHandler(this.invertedGrayMenuItem_Click);
            // 
            // rainbowMenuItem
            // 
            this.rainbowMenuItem.Name = "rainbowMenuItem";
            resources.ApplyResources(this.rainbowMenuItem, "rainbowMenuItem");
            this.rainbowMenuItem.Click += new System.EventHandler(this.rainbowMenuItem_Click);
            // 
            // contoursMenuItem
            // 
            this.contoursMenuItem.Name = "contoursMenuItem";
            resources.ApplyResources(this.contoursMenuItem, "contoursMenuItem");
            this.contoursMenuItem.Click += new System.EventHandler(this.contoursMenuItem_Click);
            // 
            // colorBitsMenuItem
            // 
            this.colorBitsMenuItem.Name = "colorBitsMenuItem";
            resources.ApplyResources(this.colorBitsMenuItem, "colorBitsMenuItem");
            this.colorBitsMenuItem.Click += new System.EventHandler(this.colorBitsMenuItem_Click);
            // 
            // randomMenuItem
            // 
            this.randomMenuItem.Name = "randomMenuItem";
            resources.ApplyResources(this.randomMenuItem, "randomMenuItem");
            this.randomMenuItem.Click += new System.EventHandler(this.randomMenuItem_Click);
            // 
            // DispSurf
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DispSurf";
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BFDisplay_MouseClick);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Private Data Members
        private System.Drawing.Image m_Image;
        private float m_Zoom;
        private int m_ZoomValue;
        private BFColorPalette m_Palette;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem zoom5MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom10MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom25MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom50MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom100MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom200MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom400MenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoom800MenuItem;
        private System.Windows.Forms.ToolStripMenuItem paletteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem grayScaleMenuItem;
        private System.Windows.Forms.ToolStripMenuItem invertedGrayMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rainbowMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contoursMenuItem;
        private System.Windows.Forms.ToolStripMenuItem colorBitsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem randomMenuItem;
        #endregion        
    }
}
