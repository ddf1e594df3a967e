// Stand-in for PUN's PhotonView: a networked object's id and owner; an RPC runs on the one copy in the process where this client is one of its targets.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public int ownerId;

    public PhotonPlayer owner { get { return PhotonNetwork.Player(ownerId); } }
    public bool isMine { get { return ownerId != 0 && ownerId == PhotonNetwork.player.ID || owner == null && PhotonNetwork.isMasterClient; } }
    void Awake()
    {
        if (viewID == 0) viewID = PhotonNetwork.NextSceneViewID();
    }

    /// <summary>
    /// Only sets the owner locally, while PUN also sends the change to the other clients.
    /// </summary>
    public void TransferOwnership(PhotonPlayer newOwner) { ownerId = newOwner == null ? 0 : newOwner.ID; }
    public void TransferOwnership(int newOwnerId) { ownerId = newOwnerId; }

    public static PhotonView Find(int viewID)
    {
        foreach (GameObject go in World.objects.ToList())
        {
            if (go.destroyed || !go.inScene) continue;
            foreach (PhotonView v in go.GetComponents<PhotonView>())
                if (v.viewID == viewID) return v;
        }
        return null;
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters) { Run(methodName, target, parameters); }
    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters) { Run(methodName, targetPlayer, parameters); }

    void Run(string methodName, object target, object[] args)
    {
        args = args ?? new object[0];
        PhotonServer.rpcs.Add(new PhotonRpc { view = this, method = methodName, target = target, args = args });
        if (!this || !Reaches(target)) return;
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = World.Methods(mb.GetType(), methodName).FirstOrDefault(x => x.IsDefined(typeof(PunRPC), true) && Fits(x, args));
            if (m == null || !mb) continue;
            found = true;
            object result = World.Invoke(m, mb, Arguments(m, args));
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }
        if (!found)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + args.Length + " argument(s).");
    }

    /// <summary>Other clients are played by the host: what they would run is only recorded.</summary>
    static bool Reaches(object target)
    {
        if (target is PhotonTargets t) return t == PhotonTargets.All || t == PhotonTargets.AllBuffered || t == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient;
        return target == PhotonNetwork.player || target == null && PhotonNetwork.isMasterClient;
    }

    /// <summary>Calls OnPhotonSerializeView(stream, info) on every component of the object that has it.</summary>
    internal void Serialize(PhotonStream stream)
    {
        var info = new PhotonMessageInfo(stream.isWriting ? PhotonNetwork.player : owner, Time.time, this);
        // Every component with OnPhotonSerializeView is called, while PUN calls only the view's
        // observed components.
        foreach (Component c in gameObject.GetComponents<Component>())
        {
            if (!c) continue;
            MethodInfo m = World.Methods(c.GetType(), "OnPhotonSerializeView").FirstOrDefault(x => x.GetParameters().Length == 2 && x.GetParameters()[0].ParameterType == typeof(PhotonStream));
            if (m != null) World.Invoke(m, c, new object[] { stream, info });
        }
    }

    static bool Fits(MethodInfo m, object[] args)
    {
        ParameterInfo[] ps = m.GetParameters();
        if (ps.Length != args.Length && !(ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo))) return false;
        for (int i = 0; i < args.Length; i++)
        {
            Type t = ps[i].ParameterType;
            bool ok = args[i] == null ? !t.IsValueType : t.IsInstanceOfType(args[i]) || args[i] is IConvertible && (t.IsPrimitive || t.IsEnum);
            if (!ok) return false;
        }
        return true;
    }

    object[] Arguments(MethodInfo m, object[] args)
    {
        ParameterInfo[] ps = m.GetParameters();
        var result = new object[ps.Length];
        for (int i = 0; i < args.Length; i++) result[i] = World.Convert(args[i], ps[i].ParameterType);
        if (ps.Length > args.Length) result[args.Length] = new PhotonMessageInfo(PhotonNetwork.player, Time.time, this);
        return result;
    }
}
