// Stand-in for the TextMesh Pro text renderer's layout data and text-changed event: plain, holds
// what TMP_Text lays out.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// The layout of a text: its characters and one mesh per material.
    /// </summary>
    public class TMP_TextInfo
    {
        /// <summary>
        /// Number of characters, visible or not.
        /// </summary>
        public int characterCount;

        /// <summary>
        /// One entry per character.
        /// </summary>
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];

        /// <summary>
        /// One entry per material; this renderer uses one.
        /// </summary>
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];

        /// <summary>
        /// A copy of each mesh's vertices, UVs and colours (the mesh itself is not copied).
        /// </summary>
        public TMP_MeshInfo[] CopyMeshInfoVertexData()
        {
            var copy = new TMP_MeshInfo[meshInfo.Length];
            for (int i = 0; i < meshInfo.Length; i++)
            {
                copy[i].vertices = (Vector3[])meshInfo[i].vertices.Clone();
                copy[i].uvs0 = (Vector2[])meshInfo[i].uvs0.Clone();
                copy[i].colors32 = (Color32[])meshInfo[i].colors32.Clone();
            }
            return copy;
        }
    }

    /// <summary>
    /// One character of a laid-out text.
    /// </summary>
    public struct TMP_CharacterInfo
    {
        /// <summary>
        /// False for white space, which has no quad.
        /// </summary>
        public bool isVisible;

        /// <summary>
        /// Index into TMP_TextInfo.meshInfo.
        /// </summary>
        public int materialReferenceIndex;

        /// <summary>
        /// Index of the quad's first vertex (4 per visible character).
        /// </summary>
        public int vertexIndex;
    }

    /// <summary>
    /// The mesh data of one material.
    /// </summary>
    public struct TMP_MeshInfo
    {
        /// <summary>
        /// The mesh that edited arrays are written into.
        /// </summary>
        public Mesh mesh;

        /// <summary>
        /// Vertex positions.
        /// </summary>
        public Vector3[] vertices;

        /// <summary>
        /// Vertex UVs.
        /// </summary>
        public Vector2[] uvs0;

        /// <summary>
        /// Vertex colours.
        /// </summary>
        public Color32[] colors32;
    }

    /// <summary>
    /// The renderer's events.
    /// </summary>
    public static class TMPro_EventManager
    {
        /// <summary>
        /// Raised with the text component whenever a text is laid out.
        /// </summary>
        public static readonly FastAction<UnityEngine.Object> TEXT_CHANGED_EVENT = new FastAction<UnityEngine.Object>();
    }

    /// <summary>
    /// A list of listeners.
    /// </summary>
    public class FastAction<A>
    {
        private readonly List<Action<A>> _listeners = new List<Action<A>>();

        /// <summary>
        /// Adds a listener.
        /// </summary>
        public void Add(Action<A> listener)
        {
            _listeners.Add(listener);
        }

        /// <summary>
        /// Removes a listener.
        /// </summary>
        public void Remove(Action<A> listener)
        {
            _listeners.Remove(listener);
        }

        /// <summary>
        /// Calls every listener.
        /// </summary>
        public void Call(A argument)
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener(argument);
            }
        }
    }
}
