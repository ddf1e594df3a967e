// Stand-in for PUN's PhotonStream: the values OnPhotonSerializeView writes (SendNext) or reads (ReceiveNext), in order.
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
    readonly List<object> data;
    int next;

    public PhotonStream(bool write, params object[] data)
    {
        isWriting = write;
        this.data = new List<object>(data ?? new object[0]);
    }

    public bool isWriting { get; private set; }
    public int Count { get { return data.Count; } }

    public void SendNext(object obj)
    {
        if (!isWriting) { Debug.LogError("PhotonStream.SendNext on a reading stream."); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (isWriting) { Debug.LogError("PhotonStream.ReceiveNext on a writing stream."); return null; }
        if (next >= data.Count) { Debug.LogError("PhotonStream.ReceiveNext past the end of the stream."); return null; }
        return data[next++];
    }

    public object[] ToArray() { return data.ToArray(); }
}
