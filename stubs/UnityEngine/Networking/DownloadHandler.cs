// Stand-in for Unity's UnityEngine.Networking.DownloadHandler: holds the bytes of a reply.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get { return data == null ? "" : Encoding.UTF8.GetString(data); }
        }
    }
}
