// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestAsyncOperation: done when its request is.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }
    }
}
