// Stand-in for the game server (Photon PUN, classic API): connecting, the lobby, a room of two
// with a master client, RPCs and view serialization. There is no server: the opponent is played by
// the host (the player's `net ...` commands or a test) through PhotonOpponent, and what the game
// sends to Others is recorded there. Only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others }
public enum ViewSynchronization { Off, UnreliableOnChange }

public class PunRPCAttribute : Attribute { }

public class RoomOptions
{
    public int maxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonPlayer
{
    public string name = "";
    public int ID;
}

public struct PhotonMessageInfo { }

public class PhotonStream
{
    public bool isWriting;
    internal readonly Queue<object> data = new Queue<object>();
    public void SendNext(object obj) { data.Enqueue(obj); }
    public object ReceiveNext() => data.Dequeue();
}

public static class PhotonNetwork
{
    public static bool connected;
    public static PhotonPlayer player = new PhotonPlayer { ID = 1 };
    internal static string room;
    internal static bool master, opponentIn, disconnecting;

    public static PhotonPlayer[] playerList =>
        room == null ? new PhotonPlayer[0] : opponentIn ? new[] { player, PhotonOpponent.player } : new[] { player };
    public static bool isMasterClient => room != null && master;
    public static bool isNonMasterClientInRoom => room != null && !master;

    /// <summary>Connected next frame: OnConnectedToMaster, then OnJoinedLobby. Refused while a disconnect is under way.</summary>
    public static void ConnectUsingSettings(string gameVersion)
    {
        if (disconnecting)
        {
            Debug.Log("ConnectUsingSettings failed: still disconnecting");
            return;
        }
        Engine.nextFrame.Add(() =>
        {
            connected = true;
            Engine.Broadcast("OnConnectedToMaster");
            Engine.Broadcast("OnJoinedLobby");
        });
    }

    /// <summary>No longer connected at once; the disconnect ends next frame with OnDisconnectedFromPhoton.</summary>
    public static void Disconnect()
    {
        if (connected)
        {
            disconnecting = true;
            Engine.nextFrame.Add(() =>
            {
                disconnecting = false;
                Engine.Broadcast("OnDisconnectedFromPhoton");
            });
        }
        connected = false;
        room = null;
        master = opponentIn = false;
    }

    /// <summary>Joins the room the opponent opened (this side is not master), else fails.</summary>
    public static void JoinRandomRoom()
    {
        Engine.nextFrame.Add(() =>
        {
            if (PhotonOpponent.openRoom == null)
            {
                Engine.Broadcast("OnPhotonRandomJoinFailed");
                return;
            }
            room = PhotonOpponent.openRoom;
            master = false;
            opponentIn = true;
            Engine.Broadcast("OnJoinedRoom");
        });
    }

    /// <summary>This side is the master client of the new room.</summary>
    public static void CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Engine.nextFrame.Add(() =>
        {
            room = roomName;
            master = true;
            opponentIn = false;
            Engine.Broadcast("OnJoinedRoom");
        });
    }
}

/// <summary>The other player, as the host plays it; and what the game sent to it.</summary>
public static class PhotonOpponent
{
    public static readonly PhotonPlayer player = new PhotonPlayer { ID = 2 };
    public static readonly List<string> sent = new List<string>();
    internal static string openRoom;

    public static void Reset()
    {
        sent.Clear();
        openRoom = null;
        PhotonNetwork.Disconnect();
    }

    /// <summary>Opens a room that the game's JoinRandomRoom will join.</summary>
    public static void OpenRoom(string name)
    {
        player.name = name;
        openRoom = name;
    }

    /// <summary>Joins the game's room.</summary>
    public static void Join(string name)
    {
        player.name = name;
        if (PhotonNetwork.room == null || PhotonNetwork.opponentIn) return;
        PhotonNetwork.opponentIn = true;
        Engine.Broadcast("OnPhotonPlayerConnected", player);
    }

    /// <summary>Leaves; the game's side becomes master of the room it is left in.</summary>
    public static void Leave()
    {
        openRoom = null;
        if (!PhotonNetwork.opponentIn) return;
        PhotonNetwork.opponentIn = false;
        PhotonNetwork.master = true;
        Engine.Broadcast("OnPhotonPlayerDisconnected", player);
    }

    public static void ServerFull() { Engine.Broadcast("OnPhotonMaxCccuReached"); }

    /// <summary>Runs the [PunRPC] method of that name on the game's views, arguments converted from text.</summary>
    public static void Rpc(string method, params string[] args)
    {
        foreach (PhotonView view in Engine.Components<PhotonView>())
            foreach (MonoBehaviour b in view.gameObject.behaviours)
            {
                MethodInfo m = Engine.FindMethod(b.GetType(), method, args.Length);
                if (m == null || m.GetCustomAttribute<PunRPCAttribute>() == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] values = ps.Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
                Engine.Invoke(b, m, values);
            }
    }
}

public class PhotonView : MonoBehaviour
{
    public ViewSynchronization synchronization;
    public List<Component> ObservedComponents = new List<Component> { null };

    /// <summary>Every object here is this side's own.</summary>
    public bool isMine => true;
    public int ownerId => PhotonNetwork.player.ID;

    internal override Component CloneFor(GameObject owner)
    {
        PhotonView v = (PhotonView)base.CloneFor(owner);
        v.ObservedComponents = new List<Component>(ObservedComponents);
        return v;
    }

    /// <summary>Others: recorded as sent to the opponent; All: also run here.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonOpponent.sent.Add(methodName + "(" + string.Join(", ", parameters) + ")");
        if (target == PhotonTargets.All)
            foreach (MonoBehaviour b in gameObject.behaviours)
                Engine.Send(b, methodName, parameters);
    }

    /// <summary>Observed components write their state each frame.</summary>
    void Update()
    {
        foreach (Component c in ObservedComponents)
            if (c is MonoBehaviour b)
                Engine.Send(b, "OnPhotonSerializeView", new PhotonStream { isWriting = true }, new PhotonMessageInfo());
    }
}
