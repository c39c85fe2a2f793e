// Stand-in for TextMeshPro's TMP_Text, TextMeshProUGUI, TextMeshPro, TMP_TextInfo and TMP_CharacterInfo (TextMesh Pro): the text is stored; ForceMeshUpdate lays it out as one blank quad per visible character.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex;
        public Vector3 topRight;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
    }

    public abstract class TMP_Text : Graphic
    {
        private readonly TMP_TextInfo _textInfo = new TMP_TextInfo();

        public string text { get; set; }

        public float alpha
        {
            get { return color.a; }
            set
            {
                Color faded = color;
                faded.a = value;
                color = faded;
            }
        }

        // Filled by ForceMeshUpdate, as TextMesh Pro fills it when it builds the mesh.
        public TMP_TextInfo textInfo
        {
            get { return _textInfo; }
        }

        public void SetText(string text)
        {
            this.text = text;
        }

        // One entry per character; a visible (non-blank) one gets the next four vertices. No font: every quad sits at the origin.
        public void ForceMeshUpdate()
        {
            string value = text ?? string.Empty;
            TMP_CharacterInfo[] characters = new TMP_CharacterInfo[value.Length];
            int vertexCount = 0;
            for (int i = 0; i < value.Length; i++)
            {
                characters[i].isVisible = !char.IsWhiteSpace(value[i]);
                if (characters[i].isVisible)
                {
                    characters[i].vertexIndex = vertexCount;
                    vertexCount += 4;
                }
            }
            _textInfo.characterCount = value.Length;
            _textInfo.characterInfo = characters;
            BuildMesh(vertexCount);
        }

        internal virtual void BuildMesh(int vertexCount)
        {
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
        private readonly Mesh _mesh = new Mesh();

        public Mesh mesh
        {
            get { return _mesh; }
        }

        internal override void BuildMesh(int vertexCount)
        {
            _mesh.vertices = new Vector3[vertexCount];
        }
    }
}
