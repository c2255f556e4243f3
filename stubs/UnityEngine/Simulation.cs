// Stand-in for Unity (UnityEngine): the physics step of each frame, on boxes: gravity on non-kinematic bodies, which come to rest on the colliders under them, and the collision and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Simulation
	{
		const float Gravity = -9.81f, Skin = 0.001f;
		// The pairs touching (contacts) and overlapping a trigger after the last step.
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>(), inside = new HashSet<(Collider, Collider)>();

		internal static void Step()
		{
			List<Collider> all = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || g.Inert) continue;
				bool live = g.activeInHierarchy;
				foreach (Component c in g.comps)
				{
					Rigidbody rb = c as Rigidbody;
					// A body switched off starts again at rest.
					if (rb != null && !live) rb.velocityY = 0;
					else if (rb != null) bodies.Add(rb);
					else if (c is Collider && live) all.Add((Collider)c);
				}
			}
			Rigidbody[] owner = all.ConvertAll(Body).ToArray();
			foreach (Rigidbody rb in bodies)
			{
				if (!rb.isKinematic && rb.useGravity) Fall(rb, all, owner);
			}
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), overlaps = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Messages need a body on one side, and none pass within one body.
					if (ReferenceEquals(owner[i], owner[j]) || !Overlap(a, b, Skin)) continue;
					if (a.isTrigger != b.isTrigger) overlaps.Add(a.isTrigger ? (a, b) : (b, a));
					else if (!a.isTrigger && (Moving(owner[i]) || Moving(owner[j]))) touching.Add(a.id < b.id ? (a, b) : (b, a));
				}
			}
			HashSet<(Collider, Collider)> before = contacts, was = inside;
			contacts = touching;
			inside = overlaps;
			foreach ((Collider, Collider) p in touching)
			{
				if (!before.Contains(p)) Contact(p, "OnCollisionEnter");
			}
			// A contact also ends when a collider is switched off or destroyed; only live objects hear of it.
			foreach ((Collider, Collider) p in before)
			{
				if (!touching.Contains(p)) Contact(p, "OnCollisionExit");
			}
			foreach ((Collider, Collider) p in overlaps)
			{
				if (was.Contains(p)) continue;
				Send(p.Item1, "OnTriggerEnter", p.Item2);
				Send(p.Item2, "OnTriggerEnter", p.Item1);
			}
		}

		// Falls for a frame, then stands on top of any collider it sank into whose top is below its middle.
		static void Fall(Rigidbody rb, List<Collider> all, Rigidbody[] owner)
		{
			float dt = Time.deltaTime;
			rb.velocityY += Gravity * dt;
			rb.go.tr.position += Vector3.up * (rb.velocityY * dt);
			float lift = 0;
			for (int i = 0; i < all.Count; i++)
			{
				if (!ReferenceEquals(owner[i], rb)) continue;
				Vector3 lo, hi;
				all[i].Bounds(out lo, out hi);
				for (int j = 0; j < all.Count; j++)
				{
					if (ReferenceEquals(owner[j], rb) || all[j].isTrigger || !Overlap(all[i], all[j], 0)) continue;
					Vector3 olo, ohi;
					all[j].Bounds(out olo, out ohi);
					if (ohi.y < (lo.y + hi.y) / 2) lift = Math.Max(lift, ohi.y - lo.y);
				}
			}
			if (lift <= 0) return;
			rb.go.tr.position += Vector3.up * lift;
			rb.velocityY = 0;
		}

		static bool Moving(Rigidbody rb)
		{
			return rb != null && !rb.isKinematic;
		}

		// The attached body: the nearest on the collider's object or above it.
		static Rigidbody Body(Component c)
		{
			for (Transform t = c.go.tr; (object)t != null; t = t.mParent)
			{
				foreach (Component k in t.go.comps)
				{
					if (k is Rigidbody) return (Rigidbody)k;
				}
			}
			return null;
		}

		// Boxes that overlap, or come within margin of each other.
		static bool Overlap(Collider a, Collider b, float margin)
		{
			Vector3 alo, ahi, blo, bhi;
			a.Bounds(out alo, out ahi);
			b.Bounds(out blo, out bhi);
			return alo.x < bhi.x + margin && blo.x < ahi.x + margin && alo.y < bhi.y + margin && blo.y < ahi.y + margin && alo.z < bhi.z + margin && blo.z < ahi.z + margin;
		}

		static void Contact((Collider, Collider) p, string message)
		{
			Send(p.Item1, message, new Collision { collider = p.Item2 });
			Send(p.Item2, message, new Collision { collider = p.Item1 });
		}

		// To the scripts on the collider's object and on its body's object, as the engine sends them.
		static void Send(Collider c, string message, object arg)
		{
			Rigidbody rb = Body(c);
			foreach (GameObject g in rb == null || rb.go == c.go ? new[] { c.go } : new[] { c.go, rb.go })
			{
				if (g.destroyed || !g.activeInHierarchy || g.Inert) continue;
				foreach (Component k in g.comps.ToArray())
				{
					if (!k.destroyed) Engine.Call(k, message, new[] { arg });
				}
			}
		}
	}
}
