using PalmScale.config;
using System.Data;
using System.Windows.Forms;

namespace PalmScale.Repositories
{
    class AsignarEmpresaUsuario
    {
        private readonly BaseDataAccess _dataAccess;
        public AsignarEmpresaUsuario()
        {
            _dataAccess = new BaseDataAccess();
        }
        public DataTable GetEnterprise()
        {
            string query = @"
            SELECT 
                 [id], 
                 [name] As 'nombre'
            FROM 
                [dbo].[enterprises]";

            DataTable result = _dataAccess.ExecuteQuery(query);
            return result;
        }
        public DataTable GetUser()
        {
            string query = @"
            SELECT 
                 [id], 
                 [name] As 'nombre'
            FROM 
                [dbo].[users]";

            DataTable result = _dataAccess.ExecuteQuery(query);
            return result;
        }
        public DataTable GetAllEnterpriseUser()
        {
            string query = @"
            SELECT 
				 eu.[id],
                 e.[name] AS 'empresa',
                 u.[name] AS 'usuario',
                 eu.[created_at] As 'Creado',
                 eu.[updated_at] AS 'Última edición'
            FROM [dbo].[enterprise_users] AS eu
            INNER JOIN [dbo].[enterprises] AS e ON eu.[enterprise_id] = e.[id]
            INNER JOIN [dbo].[users] AS u ON eu.[user_id] = u.[id]";

            DataTable result = _dataAccess.ExecuteQuery(query);
            return result;
        }
    }
}
