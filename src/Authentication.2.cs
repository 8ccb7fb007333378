using MySql.Data.MySqlClient;
using System.Windows.Forms;

namespace SelmeLia
{
    class Authentication
    {
        internal static bool Authentication_1(string ID_in,string password_in)
        {
            var connectionString = "server=192.168.6.59;user=root;database=eye;port=3306;password=<db-password>;";
            MySqlConnection conn = new MySqlConnection(connectionString);
            conn.Open();
            string selectStr = "SELECT password FROM account WHERE username = @username";

            MySqlCommand selectCommand = new MySqlCommand(selectStr, conn);
            selectCommand.Parameters.AddWithValue("@username", ID_in);

            string ps = (string)(selectCommand).ExecuteScalar();
            if(password_in == ps)
            {
                return true;
            }
            else
            {
                MessageBox.Show("帳號或密碼錯誤");
                return false;
            }
        }
    }
}
