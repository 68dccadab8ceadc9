// Stand-in for the TextMesh Pro text renderer's text components: plain, lays out one quad per
// visible character so that the game's vertex effects run, and draws nothing.
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// A text component. Setting text lays out its mesh and raises TEXT_CHANGED_EVENT.
    /// </summary>
    public class TMP_Text : MonoBehaviour
    {
        private const float CharacterWidth = 10f;
        private const float CharacterHeight = 20f;

        [SerializeField]
        private string _text;

        private TMP_TextInfo _textInfo;

        /// <summary>
        /// The shown text.
        /// </summary>
        public string text
        {
            get { return _text; }
            set
            {
                _text = value;
                LayOut();
                TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
            }
        }

        /// <summary>
        /// The laid-out characters and their mesh.
        /// </summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                if (_textInfo == null)
                {
                    _textInfo = new TMP_TextInfo();
                }
                return _textInfo;
            }
        }

        /// <summary>
        /// Hands an edited mesh to the renderer; there is no renderer, so it is kept as is.
        /// </summary>
        public void UpdateGeometry(Mesh mesh, int index)
        {
        }

        private void LayOut()
        {
            string content = _text ?? string.Empty;
            var info = new TMP_TextInfo();
            info.characterCount = content.Length;
            info.characterInfo = new TMP_CharacterInfo[content.Length];
            int visibleCount = 0;
            foreach (char c in content)
            {
                if (!char.IsWhiteSpace(c))
                {
                    visibleCount++;
                }
            }
            var meshInfo = new TMP_MeshInfo
            {
                mesh = new Mesh(),
                vertices = new Vector3[visibleCount * 4],
                uvs0 = new Vector2[visibleCount * 4],
                colors32 = new Color32[visibleCount * 4]
            };
            int vertexIndex = 0;
            for (int i = 0; i < content.Length; i++)
            {
                bool visible = !char.IsWhiteSpace(content[i]);
                info.characterInfo[i] = new TMP_CharacterInfo
                {
                    isVisible = visible,
                    materialReferenceIndex = 0,
                    vertexIndex = vertexIndex
                };
                if (!visible)
                {
                    continue;
                }
                // Quad corners in the order bottom-left, top-left, top-right, bottom-right.
                float left = i * CharacterWidth;
                float right = left + CharacterWidth;
                meshInfo.vertices[vertexIndex] = new Vector3(left, 0, 0);
                meshInfo.vertices[vertexIndex + 1] = new Vector3(left, CharacterHeight, 0);
                meshInfo.vertices[vertexIndex + 2] = new Vector3(right, CharacterHeight, 0);
                meshInfo.vertices[vertexIndex + 3] = new Vector3(right, 0, 0);
                meshInfo.uvs0[vertexIndex] = new Vector2(0, 0);
                meshInfo.uvs0[vertexIndex + 1] = new Vector2(0, 1);
                meshInfo.uvs0[vertexIndex + 2] = new Vector2(1, 1);
                meshInfo.uvs0[vertexIndex + 3] = new Vector2(1, 0);
                for (int j = 0; j < 4; j++)
                {
                    meshInfo.colors32[vertexIndex + j] = new Color32(255, 255, 255, 255);
                }
                vertexIndex += 4;
            }
            meshInfo.mesh.vertices = meshInfo.vertices;
            meshInfo.mesh.uv = meshInfo.uvs0;
            meshInfo.mesh.colors32 = meshInfo.colors32;
            info.meshInfo = new[] { meshInfo };
            _textInfo = info;
        }
    }

    /// <summary>
    /// The UI text component.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
