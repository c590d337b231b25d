/*
 * On start, writes one CSV row for each object tagged "node" to a fixed file path. Each row holds
 * the name without its first five characters, the x and z position rounded to whole numbers, and
 * the material name without its " (Instance)" suffix, with "Default-Material" written as
 * "default". Update does nothing.
 */
using System.IO;
using UnityEngine;

public class NodeExporter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        using (var sw = new StreamWriter(@"C:\Users\devuser\Desktop\nodes.csv"))
        {
            var nodes = GameObject.FindGameObjectsWithTag("node");
            foreach (var item in nodes)
            {
                Renderer rend = item.GetComponent<Renderer>();
                Vector3 coord = item.transform.position;
                string material = rend.material.name;
                // If the name lacks the suffix, IndexOf gives -1 and the Substring call throws.
                int bracket = material.IndexOf(" (Instance)");
                string materialName = material.Substring(0, bracket);
                // Example: "Node_12" at (3.4, 0, -7.6) with "Default-Material (Instance)" writes
                // "12,3,-8,default".
                var row = $"{item.name.Substring(5)},{Mathf.Round(coord.x)},{Mathf.Round(coord.z)},{(materialName == "Default-Material" ? "default" : materialName)}";
                Debug.Log(row);
                sw.WriteLine(row);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
