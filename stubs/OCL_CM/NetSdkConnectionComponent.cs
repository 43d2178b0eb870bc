// Stands in for the Content Manager SDK's database picker (OCL_CM_UI; cannot be had): the server and the
// database ID of a database kept in a local folder (see CmConnection).
using System.Drawing;
using System.Windows.Forms;
using OCL_CM_Common;
using OCL_CM_NET_SDK;

namespace OCL_CM_UI
{
    public class NetSdkConnectionComponent : UserControl
    {
        private readonly TextBox _server = new TextBox { Location = new Point(90, 4), Width = 240 };
        private readonly TextBox _id = new TextBox { Location = new Point(90, 36), Width = 240 };
        private int _port;

        public NetSdkConnectionComponent()
        {
            Controls.Add(new Label { Text = "Server", Location = new Point(4, 7), AutoSize = true });
            Controls.Add(new Label { Text = "Database ID", Location = new Point(4, 39), AutoSize = true });
            Controls.Add(_server);
            Controls.Add(_id);
        }

        /// <summary>The chosen database; null while no database ID is given.</summary>
        public CmDatabase Database
        {
            get => string.IsNullOrEmpty(_id.Text) ? null : new CmDatabase(_id.Text, _server.Text, _port);
            set
            {
                _id.Text = value?.Id;
                _server.Text = value?.Server;
                _port = value?.Port ?? 0;
            }
        }

        public ICmConnection Connection => Database == null ? null : ContentManagerNetSdk.Connect(Database);

        public void SelectDatabase(string id, string server)
        {
            _id.Text = id;
            _server.Text = server;
        }
    }
}
