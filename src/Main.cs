/*
 * Main window that shows only the menu entries the current role may use and opens the screen
 * behind each entry. On load it asks MenuRepository for the menu names granted to the role stored
 * in Settings, then walks the accordion tree and sets each element's visibility from that list.
 * Most entries load a new form into the fluent container, while the weighing control entry opens
 * its own window. Closing this window exits the application.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars.FluentDesignSystem;
using PalmScale.Config;
using PalmScale.Configuracion;
using PalmScale.Pesa;
using PalmScale.Repositories;
using PalmScale.Properties;
using PalmScale.Auth;

namespace PalmScale
{
    public partial class Main : FluentDesignForm
    {
        private MenuRepository menuRepository;
        /// <summary>
        /// Read once when the form is built, so a role changed in Settings later is not picked up
        /// until a new Main is created.
        /// </summary>
        private int rolesId = Settings.Default.roles_id;

        public Main()
        {
            InitializeComponent();
            menuRepository = new MenuRepository();

            // Mostrar versión del sistema
            lblVersion.Caption = "Version: " + Utility.GetCurrentPublishVersion();

            // Mostrar usuario logueado
            lblUsuario.Caption = Settings.Default.nombre;
        }

        private void Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Application.Exit closes every open form, including a separate weighing window, not
            // just this one.
            Application.Exit();
        }

        private void Main_Load(object sender, EventArgs e)
        {
            CargarMenu();
        }

        #region Métodos de menú

        private void CargarMenu()
        {
            // Obtener nombres de menús desde BD
            var nombresMenus = menuRepository.ObtenerNombresMenusDesdePermisos(rolesId);

            // Depuración: mostrar menús desde BD
            Console.WriteLine("MENUS DB:\n" + string.Join("\n", nombresMenus));

            // Obtener los nombres tal cual aparecen en la UI
            var elementsList = new List<string>();
            // This listing only feeds the console output below and has no effect on which entries
            // are shown.
            foreach (var element in accordionControl1.Elements)
                CollectElementInfo(element, elementsList);

            Console.WriteLine("ELEMENTS UI:\n" + string.Join("\n", elementsList));

            // Ahora continúa con el filtrado por Name
            foreach (var element in accordionControl1.Elements)
                VerificarVisibilidadElemento(element, nombresMenus);
        }
        // Recorre recursivamente y arma un string con info del elemento (Name | Text | Tag)
        private void CollectElementInfo(DevExpress.XtraBars.Navigation.AccordionControlElement element, List<string> list)
        {
            list.Add($"Name='{element.Name}' | Text='{element.Text}' | Tag='{element.Tag}'");
            foreach (var child in element.Elements)
                CollectElementInfo(child, list);
        }

        private void VerificarVisibilidadElemento(DevExpress.XtraBars.Navigation.AccordionControlElement element, List<string> nombresMenus)
        {
            // Matching uses the designer Name, such as "controlpesaje", not the shown Text
            // "Control Pesaje", and List.Contains compares case-sensitively. Any element whose
            // Name is missing from the list is hidden, even one the designer leaves visible, such
            // as enterpriseuser.
            if (nombresMenus.Contains(element.Name))
            {
                element.Visible = true;
                Console.WriteLine("Menú encontrado: " + element.Name);
            }
            else
            {
                element.Visible = false;
            }

            // Children are checked whatever the parent's result, so a child can be marked visible
            // under a hidden parent.
            foreach (DevExpress.XtraBars.Navigation.AccordionControlElement subElement in element.Elements)
            {
                VerificarVisibilidadElemento(subElement, nombresMenus);
            }
        }

        #endregion

        #region Eventos de botones de menú

        private void emailsetting_Click(object sender, EventArgs e)
        {
            var correo = new Correo();
            // Each click creates a fresh form instance before handing it to the container loader.
            ContainerLoader.LoadXtraFormIntoContainer(correo, fluentDesignFormContainer1);
        }

        private void controlpesaje_Click(object sender, EventArgs e)
        {
            // Unlike the other entries, this form comes from a factory and opens as its own window
            // outside the container. BringToFront raises it above other windows.
            ControlPesaje control = ControlPesaje.FormControlPesaje();
            control.Show();
            control.BringToFront();
        }

        private void enterprise_Click(object sender, EventArgs e)
        {
            var empresa = new Empresa();
            ContainerLoader.LoadXtraFormIntoContainer(empresa, fluentDesignFormContainer1);
        }

        private void systemsusers_Click(object sender, EventArgs e)
        {
            var usuarios = new Usuarios();
            ContainerLoader.LoadXtraFormIntoContainer(usuarios, fluentDesignFormContainer1);
        }

        private void customers_Click(object sender, EventArgs e)
        {
            var clientes = new Clientes();
            ContainerLoader.LoadXtraFormIntoContainer(clientes, fluentDesignFormContainer1);
        }

        private void enterpriseuser_Click(object sender, EventArgs e)
        {
            var empr = new EmpresaUsuario();
            ContainerLoader.LoadXtraFormIntoContainer(empr, fluentDesignFormContainer1);
        }
        #endregion
    }
}
