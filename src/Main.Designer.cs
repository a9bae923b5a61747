namespace PalmScale
{
    partial class Main
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben descartar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.accordionControl1 = new DevExpress.XtraBars.Navigation.AccordionControl();
            this.pesaje = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.controlpesaje = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.configuracion = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.enterprise = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.systemsusers = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.customers = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.emailsetting = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.enterpriseuser = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.fluentDesignFormControl1 = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl();
            this.lbVersion = new DevExpress.XtraBars.BarStaticItem();
            this.fluentFormDefaultManager1 = new DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.lblVersion = new DevExpress.XtraBars.BarStaticItem();
            this.lblUsuario = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.fluentDesignFormContainer1 = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormContainer();
            ((System.ComponentModel.ISupportInitialize)(this.accordionControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // accordionControl1
            // 
            this.accordionControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.accordionControl1.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.pesaje,
            this.configuracion});
            this.accordionControl1.Location = new System.Drawing.Point(0, 31);
            this.accordionControl1.Name = "accordionControl1";
            this.accordionControl1.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Hidden;
            this.accordionControl1.ShowFilterControl = DevExpress.XtraBars.Navigation.ShowFilterControl.Never;
            this.accordionControl1.Size = new System.Drawing.Size(260, 564);
            this.accordionControl1.TabIndex = 1;
            this.accordionControl1.ViewType = DevExpress.XtraBars.Navigation.AccordionControlViewType.HamburgerMenu;
            // 
            // pesaje
            // 
            this.pesaje.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 12F);
            this.pesaje.Appearance.Default.Options.UseFont = true;
            this.pesaje.Appearance.Disabled.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.pesaje.Appearance.Disabled.Options.UseFont = true;
            this.pesaje.Appearance.Hovered.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.pesaje.Appearance.Hovered.Options.UseFont = true;
            this.pesaje.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 12F);
            this.pesaje.Appearance.Normal.Options.UseFont = true;
            this.pesaje.Appearance.Pressed.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.pesaje.Appearance.Pressed.Options.UseFont = true;
            this.pesaje.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.controlpesaje});
            this.pesaje.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("pesaje.ImageOptions.SvgImage")));
            this.pesaje.Name = "pesaje";
            this.pesaje.Text = "Pesa";
            this.pesaje.Visible = false;
            // 
            // controlpesaje
            // 
            this.controlpesaje.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 12F);
            this.controlpesaje.Appearance.Default.Options.UseFont = true;
            this.controlpesaje.Appearance.Disabled.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.controlpesaje.Appearance.Disabled.Options.UseFont = true;
            this.controlpesaje.Appearance.Hovered.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.controlpesaje.Appearance.Hovered.Options.UseFont = true;
            this.controlpesaje.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.controlpesaje.Appearance.Normal.Options.UseFont = true;
            this.controlpesaje.Appearance.Pressed.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.controlpesaje.Appearance.Pressed.Options.UseFont = true;
            this.controlpesaje.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("controlpesaje.ImageOptions.SvgImage")));
            this.controlpesaje.Name = "controlpesaje";
            this.controlpesaje.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.controlpesaje.Text = "Control Pesaje";
            this.controlpesaje.Visible = false;
            this.controlpesaje.Click += new System.EventHandler(this.controlpesaje_Click);
            // 
            // configuracion
            // 
            this.configuracion.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 12F);
            this.configuracion.Appearance.Default.Options.UseFont = true;
            this.configuracion.Appearance.Disabled.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.configuracion.Appearance.Disabled.Options.UseFont = true;
            this.configuracion.Appearance.Hovered.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.configuracion.Appearance.Hovered.Options.UseFont = true;
            this.configuracion.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 12F);
            this.configuracion.Appearance.Normal.Options.UseFont = true;
            this.configuracion.Appearance.Pressed.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.configuracion.Appearance.Pressed.Options.UseFont = true;
            this.configuracion.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.enterprise,
            this.systemsusers,
            this.customers,
            this.emailsetting,
            this.enterpriseuser});
            this.configuracion.Expanded = true;
            this.configuracion.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("configuracion.ImageOptions.SvgImage")));
            this.configuracion.Name = "configuracion";
            this.configuracion.Text = "Configuración";
            this.configuracion.Visible = false;
            // 
            // enterprise
            // 
            this.enterprise.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 12F);
            this.enterprise.Appearance.Default.Options.UseFont = true;
            this.enterprise.Appearance.Disabled.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.enterprise.Appearance.Disabled.Options.UseFont = true;
            this.enterprise.Appearance.Hovered.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.enterprise.Appearance.Hovered.Options.UseFont = true;
            this.enterprise.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.enterprise.Appearance.Normal.Options.UseFont = true;
            this.enterprise.Appearance.Pressed.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.enterprise.Appearance.Pressed.Options.UseFont = true;
            this.enterprise.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("enterprise.ImageOptions.SvgImage")));
            this.enterprise.Name = "enterprise";
            this.enterprise.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.enterprise.Text = "Empresa";
            this.enterprise.Visible = false;
            this.enterprise.Click += new System.EventHandler(this.enterprise_Click);
            // 
            // systemsusers
            // 
            this.systemsusers.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 12F);
            this.systemsusers.Appearance.Default.Options.UseFont = true;
            this.systemsusers.Appearance.Disabled.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.systemsusers.Appearance.Disabled.Options.UseFont = true;
            this.systemsusers.Appearance.Hovered.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.systemsusers.Appearance.Hovered.Options.UseFont = true;
            this.systemsusers.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.systemsusers.Appearance.Normal.Options.UseFont = true;
            this.systemsusers.Appearance.Pressed.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.systemsusers.Appearance.Pressed.Options.UseFont = true;
            this.systemsusers.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("systemsusers.ImageOptions.SvgImage")));
            this.systemsusers.Name = "systemsusers";
            this.systemsusers.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.systemsusers.Text = "Usuarios";
            this.systemsusers.Visible = false;
            this.systemsusers.Click += new System.EventHandler(this.systemsusers_Click);
            // 
            // customers
            // 
            this.customers.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 12F);
            this.customers.Appearance.Default.Options.UseFont = true;
            this.customers.Appearance.Disabled.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.customers.Appearance.Disabled.Options.UseFont = true;
            this.customers.Appearance.Hovered.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.customers.Appearance.Hovered.Options.UseFont = true;
            this.customers.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.customers.Appearance.Normal.Options.UseFont = true;
            this.customers.Appearance.Pressed.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.customers.Appearance.Pressed.Options.UseFont = true;
            this.customers.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("customers.ImageOptions.SvgImage")));
            this.customers.Name = "customers";
            this.customers.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.customers.Text = "Clientes";
            this.customers.Visible = false;
            this.customers.Click += new System.EventHandler(this.customers_Click);
            // 
            // emailsetting
            // 
            this.emailsetting.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 12F);
            this.emailsetting.Appearance.Default.Options.UseFont = true;
            this.emailsetting.Appearance.Disabled.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.emailsetting.Appearance.Disabled.Options.UseFont = true;
            this.emailsetting.Appearance.Hovered.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.emailsetting.Appearance.Hovered.Options.UseFont = true;
            this.emailsetting.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.emailsetting.Appearance.Normal.Options.UseFont = true;
            this.emailsetting.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("emailsetting.ImageOptions.SvgImage")));
            this.emailsetting.Name = "emailsetting";
            this.emailsetting.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.emailsetting.Text = "Correo";
            this.emailsetting.Visible = false;
            this.emailsetting.Click += new System.EventHandler(this.emailsetting_Click);
            // 
            // enterpriseuser
            // 
            this.enterpriseuser.Appearance.Default.Font = new System.Drawing.Font("Tahoma", 12F);
            this.enterpriseuser.Appearance.Default.Options.UseFont = true;
            this.enterpriseuser.Appearance.Disabled.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.enterpriseuser.Appearance.Disabled.Options.UseFont = true;
            this.enterpriseuser.Appearance.Hovered.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.enterpriseuser.Appearance.Hovered.Options.UseFont = true;
            this.enterpriseuser.Appearance.Normal.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.enterpriseuser.Appearance.Normal.Options.UseFont = true;
            this.enterpriseuser.Appearance.Pressed.Font = new System.Drawing.Font("Tahoma", 11.25F);
            this.enterpriseuser.Appearance.Pressed.Options.UseFont = true;
            this.enterpriseuser.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("enterpriseuser.ImageOptions.SvgImage")));
            this.enterpriseuser.Name = "enterpriseuser";
            this.enterpriseuser.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.enterpriseuser.Text = "Asignar Empresa";
            this.enterpriseuser.Click += new System.EventHandler(this.enterpriseuser_Click);
            // 
            // fluentDesignFormControl1
            // 
            this.fluentDesignFormControl1.FluentDesignForm = this;
            this.fluentDesignFormControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.lbVersion});
            this.fluentDesignFormControl1.Location = new System.Drawing.Point(0, 0);
            this.fluentDesignFormControl1.Manager = this.fluentFormDefaultManager1;
            this.fluentDesignFormControl1.Name = "fluentDesignFormControl1";
            this.fluentDesignFormControl1.Size = new System.Drawing.Size(942, 31);
            this.fluentDesignFormControl1.TabIndex = 2;
            this.fluentDesignFormControl1.TabStop = false;
            // 
            // lbVersion
            // 
            this.lbVersion.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.lbVersion.Caption = "barStaticItem1";
            this.lbVersion.Id = 0;
            this.lbVersion.Name = "lbVersion";
            // 
            // fluentFormDefaultManager1
            // 
            this.fluentFormDefaultManager1.Form = this;
            this.fluentFormDefaultManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.lbVersion});
            this.fluentFormDefaultManager1.MaxItemId = 1;
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.lblUsuario,
            this.lblVersion});
            this.barManager1.MaxItemId = 2;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.lblVersion),
            new DevExpress.XtraBars.LinkPersistInfo(this.lblUsuario)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // lblVersion
            // 
            this.lblVersion.Caption = "barStaticItem1";
            this.lblVersion.Id = 1;
            this.lblVersion.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lblVersion.ItemAppearance.Normal.Options.UseFont = true;
            this.lblVersion.Name = "lblVersion";
            // 
            // lblUsuario
            // 
            this.lblUsuario.Caption = "barStaticItem1";
            this.lblUsuario.Id = 0;
            this.lblUsuario.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lblUsuario.ItemAppearance.Normal.Options.UseFont = true;
            this.lblUsuario.Name = "lblUsuario";

            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 31);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(942, 0);

            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 595);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(942, 25);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 31);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 564);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(942, 31);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 564);
            // 
            // fluentDesignFormContainer1
            // 
            this.fluentDesignFormContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fluentDesignFormContainer1.Location = new System.Drawing.Point(260, 31);
            this.fluentDesignFormContainer1.Name = "fluentDesignFormContainer1";
            this.fluentDesignFormContainer1.Size = new System.Drawing.Size(682, 564);
            this.fluentDesignFormContainer1.TabIndex = 0;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(942, 620);
            this.ControlContainer = this.fluentDesignFormContainer1;
            this.Controls.Add(this.fluentDesignFormContainer1);
            this.Controls.Add(this.accordionControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.fluentDesignFormControl1);
            this.FluentDesignFormControl = this.fluentDesignFormControl1;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("Main.IconOptions.Image")));
            this.Name = "Main";
            this.NavigationControl = this.accordionControl1;
            this.Text = "Palm Scale";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Main_FormClosed);
            this.Load += new System.EventHandler(this.Main_Load);
            ((System.ComponentModel.ISupportInitialize)(this.accordionControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.Navigation.AccordionControl accordionControl1;
        private DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl fluentDesignFormControl1;
        private DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager fluentFormDefaultManager1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement pesaje;
        private DevExpress.XtraBars.Navigation.AccordionControlElement controlpesaje;
        private DevExpress.XtraBars.Navigation.AccordionControlElement configuracion;
        private DevExpress.XtraBars.Navigation.AccordionControlElement enterprise;
        private DevExpress.XtraBars.Navigation.AccordionControlElement systemsusers;
        private DevExpress.XtraBars.Navigation.AccordionControlElement customers;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarStaticItem lblUsuario;
        private DevExpress.XtraBars.BarStaticItem lblVersion;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarStaticItem lbVersion;
        private DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormContainer fluentDesignFormContainer1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement emailsetting;
        private DevExpress.XtraBars.Navigation.AccordionControlElement enterpriseuser;
    }
}
