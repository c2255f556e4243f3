// Stand-in for Unity (UnityEngine): Transform, the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// World = parent's world of (scale, then rotate, then translate) of the local values.
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		public Transform parent
		{
			get { Check(); return mParent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Check();
				Transform t = this;
				while ((object)t.mParent != null) t = t.mParent;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// Unity 4's name lookup among children; "a/b" goes down a path.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
				{
					if (c.go.name == part)
					{
						found = c;
						break;
					}
				}
				if ((object)found == null) return null;
				t = found;
			}
			return t;
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Check();
			if (ReferenceEquals(p, mParent)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if ((object)mParent != null) mParent.children.Remove(this);
			mParent = p;
			if ((object)p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 s = (object)p != null ? p.lossyScale : Vector3.one;
				ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			Engine.Refresh(go);
		}

		static float Div(float a, float b)
		{
			return b == 0 ? a : a / b;
		}

		public Vector3 localPosition
		{
			get { Check(); return lp; }
			set { Check(); lp = value; }
		}

		public Quaternion localRotation
		{
			get { Check(); return lr; }
			set { Check(); lr = value; }
		}

		public Vector3 localScale
		{
			get { Check(); return ls; }
			set { Check(); ls = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { Check(); return (object)mParent == null ? lp : mParent.TransformPoint(lp); }
			set { Check(); lp = (object)mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { Check(); return (object)mParent == null ? lr : mParent.rotation * lr; }
			set { Check(); lr = (object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Scales are multiplied axis by axis, ignoring rotation. Unity derives lossyScale from the
		/// world matrix, so there a rotated parent with uneven scale can mix the axes.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return (object)mParent == null ? ls : Vector3.Scale(mParent.lossyScale, ls); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale(ls, p);
			return (object)mParent == null ? q : mParent.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = ((object)mParent == null ? p : mParent.InverseTransformPoint(p)) - lp;
			q = Quaternion.Inverse(lr) * q;
			return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
		}
	}
}
