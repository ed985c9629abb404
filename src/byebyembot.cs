using UnityEngine;

public class byebyembot : MonoBehaviour
{
	public GameObject[] pleasehide;

    // Start is called before the first frame update
    void Start()
    {
		for(int i=0;i<pleasehide.Length;i++)
		{
			Renderer mesh=pleasehide[i].GetComponent<Renderer>();
			if (mesh)
			{
				// Bounds of the object's own mesh are in local space, the space of the corners the
				// code builds here.
				Vector3 vMin = pleasehide[i].GetComponent<MeshFilter>().sharedMesh.bounds.min;
				Vector3 vMax = pleasehide[i].GetComponent<MeshFilter>().sharedMesh.bounds.max;
				// The eight corners of the box, indexed by the triangle list below.
				Vector3[] vertices = new Vector3[]
				{  
					vMin,              
					vMax,              
					new Vector3 (vMin.x, vMin.y, vMax.z),              
					new Vector3 (vMin.x, vMax.y, vMin.z),              
					new Vector3 (vMax.x, vMin.y, vMin.z),              
					new Vector3 (vMin.x, vMax.y, vMax.z),              
					new Vector3 (vMax.x, vMin.y, vMax.z),              
					new Vector3 (vMax.x, vMax.y, vMin.z),              
				};             

        		// Triangle list        
        		MeshFilter selectedBox = pleasehide[i].GetComponent<MeshFilter>();
				Mesh test=new Mesh();
				test.vertices=vertices;
				// Twelve triangles, two per face, closing the box; index order sets which side
				// faces outward.
				int [] triangle = { 0, 7, 4,
									0, 3, 7,
									5, 1, 3,
									3, 1, 7,
								  	7, 1, 4,
								  	4, 1, 6,
                        	      	5, 3, 2,
                        	        2, 3, 0,
                        	      	0, 4, 2,
                        	      	2, 4, 6,
                        	      	1, 5, 2,
                        	      	6, 1, 2 };
				test.triangles=triangle;
				// Replaces the object's mesh with the box; a missing MeshFilter throws here.
				selectedBox.mesh=test;
			}
		}
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
