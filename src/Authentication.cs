/*
 * Checks a login against the account table of a MySQL database. It looks up the stored password
 * for the given username and compares it with the entered one. On a mismatch it shows an error
 * message box and returns false.
 */
using MySql.Data.MySqlClient;

namespace SelmeLia
{
    class Authentication
    {
        internal static bool Authentication_1(string ID_in, string password_in)
        {
            MySqlConnection SQLConnection = new MySqlConnection("server=" + System.Configuration.ConfigurationManager.AppSettings["MySqlServer"] + ";user=root;database=eye;port=3306;password=YOUR_DB_PASSWORD;");
            SQLConnection.Open();

            string selectPasswordQuery = "SELECT password FROM account WHERE username = @username";
            MySqlCommand cmd = new MySqlCommand(selectPasswordQuery, SQLConnection);
            cmd.Parameters.AddWithValue("@username", ID_in);
            // An unknown username gives null here, so any non-null entered password fails the
            // comparison below.
            string ID_correspondingPSD = (string)cmd.ExecuteScalar();
            SQLConnection.Close();

            if (password_in == ID_correspondingPSD)
            {
                return true;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("帳號或密碼錯誤");
                return false;
            }
        }
    }
}
