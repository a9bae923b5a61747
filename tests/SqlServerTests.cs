using PalmScale.config;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace PalmScale.Tests
{
    /// <summary>BaseDataAccess through SqlClient and the SQL Server stand-in.</summary>
    [Collection("StandIns")]
    public class SqlServerTests
    {
        [Fact]
        public void FailingStatementGivesFalseNullOrErrorAndInsertGivesId()
        {
            var db = new BaseDataAccess();
            const string falla = "SELECT [id] FROM [dbo].[no_existe]";
            // Clears older toasts so only the one from this failure is checked.
            StandIns.TakeToasts();
            Assert.False(db.ExecuteNonQuery(falla));
            Assert.Contains(StandIns.TakeToasts(), t => t.Contains("Error al ejecutar la consulta") && t.Contains("no_existe"));
            Assert.Null(db.ExecuteQuery(falla));
            Assert.Throws<SqlException>(() => db.ExecuteScalarQuery(falla));

            var cliente = new Dictionary<string, object> { { "@name", "Cliente Sql" }, { "@user_id", 1 } };
            Assert.True(db.ExecuteInsertAndGetId("INSERT INTO [dbo].[customers] ([name], [user_id]) OUTPUT INSERTED.id VALUES (@name, @user_id)", cliente, out int? id));
            var porId = new Dictionary<string, object> { { "@id", id } };
            Assert.Equal("Cliente Sql", db.ExecuteScalarQuery("SELECT [name] FROM [dbo].[customers] WHERE [id] = @id", porId).Single()["name"]);
            Assert.True(db.ExecuteNonQuery("DELETE FROM [dbo].[customers] WHERE [id] = @id", porId));
        }
    }
}
