// Stand-in for Unity's Transform and RectTransform: the hierarchy (parent, ordered children, Find("a/b"),
// sibling index, foreach over children) and stored positions, rotations, scales and rect sizes.
// Reparenting fires OnEnable/OnDisable when it changes whether an object is active. No layout engine:
// RectTransform.rect is computed from sizeDelta and pivot.
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Enfants = new List<Transform>();
        internal Vector3 m_PosLocale;
        internal Quaternion m_RotLocale = Quaternion.identity;
        internal Vector3 m_Echelle = Vector3.one;

        protected Transform() { }

        internal virtual void CopierValeurs(Transform t)
        {
            m_PosLocale = t.m_PosLocale;
            m_RotLocale = t.m_RotLocale;
            m_Echelle = t.m_Echelle;
        }

        public Vector3 localPosition { get => m_PosLocale; set => m_PosLocale = value; }
        public Quaternion localRotation { get => m_RotLocale; set => m_RotLocale = value; }
        public Vector3 localScale { get => m_Echelle; set => m_Echelle = value; }
        public Vector3 localEulerAngles { get => m_RotLocale.eulerAngles; set => m_RotLocale = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? m_PosLocale : m_Parent.TransformPoint(m_PosLocale);
            set => m_PosLocale = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_RotLocale : m_Parent.rotation * m_RotLocale;
            set => m_RotLocale = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_Echelle : Vector3.Scale(m_Parent.lossyScale, m_Echelle);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 position) => this.position + rotation * Vector3.Scale(lossyScale, position);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (position - this.position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        /// <summary>
        /// Adds straight to localPosition, so the move runs along the parent's axes. Unity's
        /// Translate defaults to Space.Self and moves along this transform's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation) => m_PosLocale += translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => m_RotLocale = m_RotLocale * Quaternion.Euler(eulers);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }
        public int childCount => m_Enfants.Count;

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (Object.EstNul(p)) p = null;
            if (p == m_Parent) return;
            if (p != null && (p == this || p.IsChildOf(this)))
            {
                Debug.LogError("Cannot set the parent of the GameObject '" + name + "' to itself or one of its children.");
                return;
            }
            GameObject go = m_GameObject;
            bool avant = go.EstVivantEnScene;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 ech = lossyScale;
            m_Parent?.m_Enfants.Remove(this);
            m_Parent = p;
            if (p != null)
            {
                p.m_Enfants.Add(this);
                Moteur.ChangerScene(go, p.m_GameObject.m_Scene);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_Echelle = new Vector3(ps.x == 0 ? 0 : ech.x / ps.x, ps.y == 0 ? 0 : ech.y / ps.y, ps.z == 0 ? 0 : ech.z / ps.z);
            }
            bool apres = go.EstVivantEnScene;
            if (avant != apres)
            {
                if (apres) Moteur.Activer(go); else Moteur.Desactiver(go);
            }
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                if (t == parent) return true;
            return false;
        }
        public void DetachChildren()
        {
            foreach (Transform t in m_Enfants.ToArray()) t.SetParent(null);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Enfants.Count) throw new UnityException("Transform child out of bounds");
            return m_Enfants[index];
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform courant = this;
            foreach (string partie in n.Split('/'))
            {
                if (partie.Length == 0) continue;
                Transform trouve = null;
                foreach (Transform e in courant.m_Enfants)
                    if (!e.m_GameObject.m_Detruit && e.m_GameObject.m_Nom == partie) { trouve = e; break; }
                if (trouve == null) return null;
                courant = trouve;
            }
            return courant;
        }
        public Transform FindChild(string n) => Find(n);

        public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.m_Enfants.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            List<Transform> l = m_Parent.m_Enfants;
            l.Remove(this);
            if (index < 0) index = 0;
            if (index > l.Count) index = l.Count;
            l.Insert(index, this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // As in Unity, the enumerator walks the children by index, so moving children while iterating skips some.
        public IEnumerator GetEnumerator() => new Enumerateur(this);

        private sealed class Enumerateur : IEnumerator
        {
            private readonly Transform outer;
            private int index = -1;
            internal Enumerateur(Transform t) { outer = t; }
            public object Current => outer.GetChild(index);
            public bool MoveNext() => ++index < outer.childCount;
            public void Reset() => index = -1;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        internal Vector2 m_Taille;
        internal Vector2 m_AncreMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AncreMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        internal override void CopierValeurs(Transform t)
        {
            base.CopierValeurs(t);
            if (t is RectTransform r)
            {
                m_Taille = r.m_Taille;
                m_AncreMin = r.m_AncreMin;
                m_AncreMax = r.m_AncreMax;
                m_Pivot = r.m_Pivot;
            }
        }

        public Vector2 sizeDelta { get => m_Taille; set => m_Taille = value; }
        public Vector2 anchorMin { get => m_AncreMin; set => m_AncreMin = value; }
        public Vector2 anchorMax { get => m_AncreMax; set => m_AncreMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_PosLocale.x, m_PosLocale.y);
            set => m_PosLocale = new Vector3(value.x, value.y, m_PosLocale.z);
        }
        public Vector3 anchoredPosition3D { get => m_PosLocale; set => m_PosLocale = value; }
        /// <summary>
        /// Built from sizeDelta and pivot alone, so sizeDelta (100, 50) with pivot (0.5, 0.5) gives
        /// x -50, y -25, width 100, height 50. Unity also adds the parent's size times the anchor
        /// spread when anchorMin and anchorMax differ.
        /// </summary>
        public Rect rect => new Rect(-m_Pivot.x * m_Taille.x, -m_Pivot.y * m_Taille.y, m_Taille.x, m_Taille.y);
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(m_Taille, m_Pivot);
            set
            {
                Vector2 d = value - offsetMin;
                m_Taille -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - m_Pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(m_Taille, Vector2.one - m_Pivot);
            set
            {
                Vector2 d = value - offsetMax;
                m_Taille += d;
                anchoredPosition += Vector2.Scale(d, m_Pivot);
            }
        }
        /// <summary>
        /// Writes the size directly into sizeDelta. In Unity, sizeDelta equals the size only when
        /// the anchors meet; with stretched anchors Unity subtracts the parent's anchored span.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) m_Taille.x = size; else m_Taille.y = size;
        }
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
