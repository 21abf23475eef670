/*
 * Builds a row of 3D letters at startup. It creates one prefab per letter, gives each the matching
 * mesh, places them left to right by their rendered widths, and then centres the row under this
 * object.
 */
using UnityEngine;
using System.Text;

public class Text3D:MonoBehaviour
{
    public string text;
    public float fontSize;
    public GameObject letterPrefab;

    public Mesh[] letterMeshes;

    private int[] lettersInWord;

    void Start()
    {
        text = text.ToUpper();
        byte[] stringBytes = Encoding.ASCII.GetBytes(text);
        byte A = Encoding.ASCII.GetBytes("A")[0];


        lettersInWord = new int[stringBytes.Length];

        for (int i = 0; i < stringBytes.Length; i++)
        {
            // Uppercasing first keeps letters in the A to Z range, so 'A' maps to mesh 0. Other
            // characters produce out-of-range values, and the loop below skips them.
            lettersInWord[i] = stringBytes[i] - A;
        }

        Transform parent = new GameObject("Text Parent").transform;
        parent.localScale = Vector3.one;

        float xPosition = 0;

        for (int i = 0; i < lettersInWord.Length; i++)
        {
            if (!System.Char.IsLetter(text[i]))
            {
                // A gap adds the width so far divided by the number of characters seen. For "AB C"
                // with letters one unit wide, the space at i = 2 adds 2 / 3, which puts C at about
                // 2.67.
                xPosition += xPosition / (i + 1);
                continue;
            }


            GameObject letterObj = Instantiate(letterPrefab);
            letterObj.transform.parent = parent;
            letterObj.transform.localScale = new Vector3(fontSize, fontSize, fontSize);
            letterObj.transform.localPosition = new Vector3(xPosition, 0);

            MeshFilter letterMesh = letterObj.GetComponent<MeshFilter>();
            letterMesh.mesh = letterMeshes[lettersInWord[i]];
            xPosition += letterMesh.GetComponent<MeshRenderer>().bounds.size.x;
        }

        parent.parent = transform;
        parent.localScale = Vector3.one;
        // Shifts the row left by half its total width so it sits centred on this object.
        parent.localPosition = new Vector3(-xPosition / 2, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
