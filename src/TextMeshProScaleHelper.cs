/*
 * Scales each visible character of a TextMeshPro text around its own centre without relayout,
 * driven through AnimatedScale or DOTween. Whenever the text's mesh changes, OnTextChanged caches
 * an unscaled copy of the vertex data. Every scale update rebuilds the live mesh from that copy,
 * so scales never compound. Until a text change after enabling, no copy exists and new scales are
 * only stored.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

[RequireComponent(typeof (TextMeshProUGUI))]
public class TextMeshProScaleHelper : MonoBehaviour {

	[SerializeField]
	private TMP_Text _textMesh;

	private TMP_MeshInfo[] _cachedMeshInfoVertexData;

	private float _animatedScale = 1.0f;

	public float AnimatedScale {
		get { return _animatedScale; }
		set { UpdateScale(value); }
	}

	private void OnEnable() {
		if (_textMesh == null) {
			_textMesh = GetComponent<TMP_Text>();
		}
		TMPro_EventManager.TEXT_CHANGED_EVENT.Add(OnTextChanged);
	}

	private void OnDisable() {
		TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(OnTextChanged);
	}

	public Tween DoScale(float to, float duration) {
		// Tween steps go through UpdateScale and so obey its 0.01 threshold.
		return DOTween.To(() => _animatedScale, UpdateScale, to, duration);
	}
  
	public Tween DoPunchScale(float duration, float direction, int vibrato, float elasticity) {
		// Punches a vector whose x holds the scale and reads back only x, so the scale swings
		// around its current value by up to direction.
		return DOTween.Punch(() => Vector3.one*_animatedScale, x => UpdateScale(x.x), new Vector3(direction, 0, 0), duration, vibrato, elasticity);
	}


	private void OnTextChanged(UnityEngine.Object obj) {
		if (obj != _textMesh) {
			return;
		}
		_cachedMeshInfoVertexData = _textMesh.textInfo.CopyMeshInfoVertexData();
	}

	private void UpdateScale(float scale) {
		// A change under 0.01 is dropped and not stored, e.g. 1.0 to 1.005 leaves 1.0; larger ones
		// are stored even without a cache.
		if (Math.Abs(_animatedScale - scale) < 0.01f) {
			return;
		}
		_animatedScale = scale;
		if (_textMesh == null || _cachedMeshInfoVertexData == null || _cachedMeshInfoVertexData.Length == 0) {
			return;
		}
		ScaleTextMesh(_textMesh.textInfo, _cachedMeshInfoVertexData, _animatedScale);
	}

	private void ScaleTextMesh(TMP_TextInfo textInfo, TMP_MeshInfo[] meshInfoVertexData, float scale) {
		int characterCount = textInfo.characterCount;

		if (characterCount==0)
			return;

		for (int i = 0; i < characterCount; i++)
		{
			TMP_CharacterInfo charInfo = textInfo.characterInfo[i];

			// Invisible characters such as spaces have no quad to move.
			if (!charInfo.isVisible)
				continue;

			int materialIndex = textInfo.characterInfo[i].materialReferenceIndex;
			int vertexIndex = textInfo.characterInfo[i].vertexIndex;

			// Get a reference to the meshInfo of the material used by the character.
			Vector3[] vertexOrigin = meshInfoVertexData[materialIndex].vertices;
			// Vertices 0 and 2 are opposite quad corners, e.g. (0,0) and (10,20) give centre
			// (5,10); at scale 1.5 the corner (10,20) becomes (5,10)*1.5+(5,10) = (12.5,25).
			Vector2 centre = (vertexOrigin[vertexIndex] + vertexOrigin[vertexIndex + 2]) / 2;
			Vector3 charMid = centre;

			// Get a reference to the vertices
			Vector3[] verticies = textInfo.meshInfo[materialIndex].vertices;

			// Move Char to Center of Mesh Info.
			verticies[vertexIndex + 0] = vertexOrigin[vertexIndex + 0] - charMid;
			verticies[vertexIndex + 1] = vertexOrigin[vertexIndex + 1] - charMid;
			verticies[vertexIndex + 2] = vertexOrigin[vertexIndex + 2] - charMid;
			verticies[vertexIndex + 3] = vertexOrigin[vertexIndex + 3] - charMid;

			// Setup the Matrix for the scale
			Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, Vector3.one * scale);
			// Finally, Multiply every vertex in the character by the matrix.

			verticies[vertexIndex + 0] = matrix.MultiplyPoint3x4(verticies[vertexIndex + 0]);
			verticies[vertexIndex + 1] = matrix.MultiplyPoint3x4(verticies[vertexIndex + 1]);
			verticies[vertexIndex + 2] = matrix.MultiplyPoint3x4(verticies[vertexIndex + 2]);
			verticies[vertexIndex + 3] = matrix.MultiplyPoint3x4(verticies[vertexIndex + 3]);

			// Move the letters back into position
			verticies[vertexIndex + 0] += charMid;
			verticies[vertexIndex + 1] += charMid;
			verticies[vertexIndex + 2] += charMid;
			verticies[vertexIndex + 3] += charMid;

			// Get a reference to the UV0 info
			Vector2[] uvs = meshInfoVertexData[materialIndex].uvs0;

			// Get a reference to the mesh UV0
			Vector2[] uv0 = textInfo.meshInfo[materialIndex].uvs0;

			// UVs and colours are also copied back from the cache, so each character is rebuilt
			// wholly from the unscaled copy.
			uv0[vertexIndex + 0] = uvs[vertexIndex + 0];
			uv0[vertexIndex + 1] = uvs[vertexIndex + 1];
			uv0[vertexIndex + 2] = uvs[vertexIndex + 2];
			uv0[vertexIndex + 3] = uvs[vertexIndex + 3];

			// Get a reference to the vertex color
			Color32[] vertexColors = meshInfoVertexData[materialIndex].colors32;

			// Get a reference to the vertex color
			Color32[] vertexColors32 = textInfo.meshInfo[materialIndex].colors32;

			vertexColors32[vertexIndex + 0] = vertexColors[vertexIndex + 0];
			vertexColors32[vertexIndex + 1] = vertexColors[vertexIndex + 1];
			vertexColors32[vertexIndex + 2] = vertexColors[vertexIndex + 2];
			vertexColors32[vertexIndex + 3] = vertexColors[vertexIndex + 3];
		}

		// Update Geometry
		for (int i = 0; i < textInfo.meshInfo.Length; i++) {
			textInfo.meshInfo[i].mesh.vertices = textInfo.meshInfo[i].vertices;
			textInfo.meshInfo[i].mesh.uv = textInfo.meshInfo[i].uvs0;
			textInfo.meshInfo[i].mesh.colors32 = textInfo.meshInfo[i].colors32;
			_textMesh.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
		}
	}
}
