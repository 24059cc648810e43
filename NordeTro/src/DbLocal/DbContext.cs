using NordeTro.Dependency;
using NordeTro.Models;
using SQLite;
using Xamarin.Forms;

namespace NordeTro.DbLocal
{
    /// <summary>
    /// The device's database: the logged-in member and the push registration, each at most one
    /// row. Each call opens the database file and closes it again.
    /// </summary>
    public class DbContext
    {
        SQLiteConnection Open()
        {
            var connection = new SQLiteConnection(DependencyService.Get<IFilePath>().GetLocalFilePath("NordeTro.db3"));
            connection.CreateTable<UsuarioModel>();
            connection.CreateTable<TableToken>();
            return connection;
        }

        /// <summary>The stored member, or null when nobody is logged in.</summary>
        public UsuarioModel GetUsuario()
        {
            using (var connection = Open())
            {
                return connection.Table<UsuarioModel>().FirstOrDefault();
            }
        }

        public void Insertusuario(UsuarioModel usuario)
        {
            using (var connection = Open())
            {
                connection.Insert(usuario);
            }
        }

        public void DeleteUsuario()
        {
            using (var connection = Open())
            {
                connection.DeleteAll<UsuarioModel>();
            }
        }

        /// <summary>The stored push registration, or null before the platform stored one.</summary>
        public TableToken GetToken()
        {
            using (var connection = Open())
            {
                return connection.Table<TableToken>().FirstOrDefault();
            }
        }

        /// <summary>Replaces the push registration with a new one.</summary>
        public void InsertToken(TableToken token)
        {
            using (var connection = Open())
            {
                connection.DeleteAll<TableToken>();
                connection.Insert(token);
            }
        }
    }
}
