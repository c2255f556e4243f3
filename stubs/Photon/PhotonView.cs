// Stand-in for Photon Unity Networking: the networked view component and its RPCs.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

public class PhotonView : UnityEngine.MonoBehaviour
{
	internal int id;
	internal PhotonPlayer ownerPlayer;

	public int viewID
	{
		get { return id; }
	}

	public PhotonPlayer owner
	{
		get { return ownerPlayer; }
	}

	public bool isMine
	{
		get { return ownerPlayer == null ? PhotonNetwork.isMasterClient : ownerPlayer == PhotonNetwork.player; }
	}

	void Awake()
	{
		if (id == 0)
			id = PhotonNetwork.nextViewId++;
		PhotonNetwork.views[id] = this;
	}

	public static PhotonView Find(int viewID)
	{
		PhotonView view;
		if (PhotonNetwork.views.TryGetValue(viewID, out view) && view != null)
			return view;
		return null;
	}

	/// <summary>
	/// Nothing reaches other clients: the call is logged and runs here for All, AllBuffered, or
	/// MasterClient on the master. Buffered calls are not replayed for players who join later, as
	/// PUN's are.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonServer.rpcLog.Add(methodName + "->" + target);
		PhotonServer.rpcArgs.Add(parameters);
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient))
			Execute(methodName, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		PhotonServer.rpcLog.Add(methodName + "->" + (targetPlayer == null ? "null" : targetPlayer.name));
		PhotonServer.rpcArgs.Add(parameters);
		if (targetPlayer != null && targetPlayer == PhotonNetwork.player)
			Execute(methodName, parameters);
		else if (targetPlayer != null && PhotonServer.received != null)
			PhotonServer.received(targetPlayer, this, methodName, parameters);
	}

	internal void Execute(string methodName, object[] parameters)
	{
		foreach (UnityEngine.Component component in GetComponents<UnityEngine.Component>())
		{
			for (Type type = component.GetType(); type != null; type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name != methodName || !method.IsDefined(typeof(UnityEngine.RPC), true))
						continue;
					try
					{
						method.Invoke(component, parameters);
					}
					catch (TargetInvocationException e)
					{
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		PhotonView view;

		public PhotonView photonView
		{
			get
			{
				if (view == null)
					view = GetComponent<PhotonView>();
				return view;
			}
		}
	}
}
