// Stand-in for the Unity engine: only the members the game calls (see README).
namespace UnityEngine
{
    /// <summary>GUI rectangle: x, y is the top-left corner, y grows downward.</summary>
    public struct Rect
    {
        private float mx, my, mw, mh;
        public Rect(float x, float y, float width, float height) { mx = x; my = y; mw = width; mh = height; }
        public Rect(Rect r) { mx = r.mx; my = r.my; mw = r.mw; mh = r.mh; }

        public float x { get { return mx; } set { mx = value; } }
        public float y { get { return my; } set { my = value; } }
        public float width { get { return mw; } set { mw = value; } }
        public float height { get { return mh; } set { mh = value; } }

        /// <summary>Setting a min edge keeps the max edge where it is, and the other way round.</summary>
        public float xMin { get { return mx; } set { float r = xMax; mx = value; mw = r - mx; } }
        public float yMin { get { return my; } set { float b = yMax; my = value; mh = b - my; } }
        public float xMax { get { return mx + mw; } set { mw = value - mx; } }
        public float yMax { get { return my + mh; } set { mh = value - my; } }

        public Vector2 center { get { return new Vector2(mx + mw / 2f, my + mh / 2f); } }

        public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }

        public static bool operator ==(Rect a, Rect b) { return a.mx == b.mx && a.my == b.my && a.mw == b.mw && a.mh == b.mh; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        public override bool Equals(object o) { return o is Rect r && r == this; }
        public override int GetHashCode() { return mx.GetHashCode() ^ (mw.GetHashCode() << 2) ^ (my.GetHashCode() >> 2) ^ (mh.GetHashCode() >> 1); }
        public override string ToString()
        {
            return "(x:" + mx.ToString("F2") + ", y:" + my.ToString("F2") + ", width:" + mw.ToString("F2") + ", height:" + mh.ToString("F2") + ")";
        }
    }
}
