/*
 * Draws a flickering line between two points with a five-vertex LineRenderer, re-jittering the
 * line every frame after SetElectricPosition is called. Disabling the component clears both points
 * and stops the updates.
 */
using UnityEngine;

public class Electric : MonoBehaviour
{
    LineRenderer renderer;
    bool isUpdate;

    Vector3 startPos;
    Vector3 endPos;

    void Awake()
    {
        renderer = GetComponent<LineRenderer>();
        startPos = Vector3.zero;
        endPos = Vector3.zero;


    }

    void OnDisable()
    {
        startPos = Vector3.zero;
        endPos = Vector3.zero;
        isUpdate = false;
    }

    public void SetElectricPosition(Vector3 _startPos, Vector3 _endPos,int idx)
    {
        startPos = _startPos;
        endPos = _endPos;
        renderer.SetVertexCount(5);

        Vector4 colorVec;
        // Even indices draw yellow and odd indices draw cyan.
        if (idx % 2 == 0)
        {
            colorVec = new Vector4(1, 1, 0, 1);
        }
        else
        {
            colorVec = new Vector4(0, 1, 1, 1);
        }

        renderer.SetColors(colorVec,colorVec);

        isUpdate = true;
    }
    void Update()
    {
        if (!isUpdate)
            return;

        renderer.SetPosition(0, startPos);

        for (int i = 0; i < 4; i++)
        {
            // The loop places points at 0, 0.25, 0.5 and 0.75 of the way from start to end, each
            // offset by up to ±0.2 in x and y. Its first point replaces vertex 0.
            var interVector = Vector3.Lerp(startPos, endPos, (float)i / 4);
            interVector.x = interVector.x + Random.Range(-0.2f, 0.2f);
            interVector.y = interVector.y + Random.Range(-0.2f, 0.2f);


            renderer.SetPosition(i, interVector);
        }

        // Vertex 4 stays exactly on endPos.
        renderer.SetPosition(4, endPos);
    }



}
