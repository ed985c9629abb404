/*
 * Static helpers that rewrite meshes in world space. normalize bakes an object's transform into a
 * copy of its mesh. explode splits a multi-submesh mesh into one child per submesh. merge
 * recursively appends a hierarchy's meshes and materials onto a target MeshFilter and renderer,
 * using transforvertices to move each appended vertex block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Networking;

using System.Runtime.CompilerServices;
using UnityEngine.Assertions;

using TMPro;
using System.Linq.Expressions;



using UnityEngine.SceneManagement;


using System.Security.Cryptography;

using System.Runtime;

using UnityEngine.EventSystems;







using System.Xml.Serialization;
using PathCreation;



public class meshutils : MonoBehaviour
{
	
	
	/// <summary>
	/// Afterwards the mesh vertices carry the rotation and scale. For example, with scale 2, vertex
	/// (1,0,0) becomes (2,0,0) and the scale is reset to 1. In edit mode the position is also baked
	/// in and the object ends at the origin.
	/// </summary>
	public static void normalize(GameObject o,bool editmode = false)
	{

		MeshFilter F = o.GetComponent<MeshFilter>();
		
		
		GameObject parent = null;
		if(o.transform.parent)parent = o.transform.parent.gameObject;
		
		// Detaching first makes localToWorldMatrix equal to the object's own world transform.
		o.transform.SetParent(null);
					
		Vector3 v = new Vector3(o.transform.position.x,o.transform.position.y,o.transform.position.z);
		
					
					
		if(!editmode)o.transform.position = new Vector3(0,0,0);	
					
					
		Matrix4x4 M = o.transform.localToWorldMatrix;
		
		List<GameObject> gcols = new List<GameObject>();
		
		int i=0;		
		for(i=0;i<o.transform.childCount;i++)
		{
			gcols.Add(o.transform.GetChild(i).gameObject);
		}
		
		// Children are detached so the identity reset below does not move them; they keep their
		// world pose when re-attached.
		for(i=0;i<gcols.Count;i++)gcols[i].transform.SetParent(null);
		
		 
		
					
		if(F)
		{
						
			// The mesh is copied so the vertex rewrite never alters the mesh it was read from.
			Mesh bbakedmesh = Mesh.Instantiate((editmode)?F.sharedMesh: F.mesh );
			int j,len = bbakedmesh.vertices.Length;
            Vector3[] newvertices = new Vector3[len];
		    for(j=0;j<len;j++)
		    {

		        newvertices[j] = M.MultiplyPoint( bbakedmesh.vertices[j] );
		    }
            
            
		    bbakedmesh.vertices = newvertices;
					
					
			F.mesh = bbakedmesh;
			F.mesh.RecalculateBounds();
			F.mesh.RecalculateNormals();
			F.sharedMesh.RecalculateTangents();
						
			MeshCollider C = o.GetComponent<MeshCollider>();
			if(C)
			{
				C.sharedMesh = bbakedmesh;
			}
					
					 
						
			// The transform is now encoded in the vertices, so an identity transform leaves the
			// visible shape where it was.
			o.transform.localPosition = new Vector3(0,0,0);
			// Quaternion.identity (0,0,0,1), not an all-zero quaternion.
			o.transform.localRotation = Quaternion.identity;
			o.transform.localScale = new Vector3(1,1,1);
					
		}
					
		for(i=0;i<gcols.Count;i++)
		{
			gcols[i].transform.SetParent(o.transform);
			
		}
		
		
		if(!editmode)o.transform.position = new Vector3(v.x,v.y,v.z);
		
		if(parent!=null)
		{
			o.transform.SetParent( parent.transform );
		}

		
		
	}

    /// <summary>
    /// Pins the array and applies M in place to entries start through start+len-1; the caller must
    /// keep that range inside the array.
    /// </summary>
    public static unsafe void transforvertices(Matrix4x4 M, ref Vector3[] newvertices, int start, int len)
    {
        int i;
        fixed (Vector3* p = &newvertices[start])
        {
            for (i = 0; i < len; i++)
            {
                p[i] = M.MultiplyPoint(p[i]);
            }
        }
    }

	/// <summary>
	/// Leaves the object unchanged when it lacks a mesh or renderer or has fewer than two
	/// submeshes. Each submesh takes the material with the same index.
	/// </summary>
	public static void explode(GameObject o)
	{
		
		MeshFilter F = o.GetComponent<MeshFilter>();
		
		if(!F || !F.mesh)return;
		
		if(F.mesh.subMeshCount<2)return;
		
		Renderer R = o.GetComponent<Renderer>();
	
	
		
		if(!R)return;
		
		
		int i;
		
		
		for(i=0;i<F.mesh.subMeshCount;i++)
		{
			
			Mesh M =  MeshExtension.GetSubmesh(F.mesh,i);
			
			
			// Empty submeshes get no child, but the other children still use their submesh index
			// as their name.
			if(M.vertices.Length==0)
			{
			
				continue;
			
			}
			
			
			
			GameObject sub = new GameObject();
			
			sub.name = i.ToString();
			
			sub.transform.SetParent(o.transform);
			
			MeshFilter MF = sub.AddComponent<MeshFilter>();
			
			if(MF)
			{
				
				MF.mesh = M;
				 
				MeshRenderer MR = sub.AddComponent<MeshRenderer>(); 
				
				MR.material = Material.Instantiate(R.materials[i]);

				sub.transform.localScale = new Vector3(1,1,1);
				
				sub.transform.localPosition = new Vector3(0,0,0);
				
				sub.transform.localRotation = Quaternion.identity;
				
				
				
			}
			
		}
		
		// The source mesh and materials are cleared so only the new children render.
		F.mesh = null;
		
		
		R.materials = new Material[0];
		
	}

	/// <summary>
	/// Appends o's materials to R and o's mesh to F as new submeshes, then repeats this for each
	/// child.
	/// </summary>
	public static void merge(GameObject o,MeshRenderer R,MeshFilter F)
	{
		
		
		int i;
						
		int len = o.transform.childCount;
		
		MeshRenderer MR = o.GetComponent<MeshRenderer>();
		
		MeshFilter MF = o.GetComponent<MeshFilter>();
		
		
		if(MR)
		{
			
			
			
			Material[] mats = new Material[R.materials.Length+MR.materials.Length];
			for (i = 0; i < R.materials.Length; i++)
			{
				mats[i] = R.materials[i];
			}
			for (i = 0; i < MR.materials.Length; i++)
			{
				mats[R.materials.Length + i] = MR.materials[i];
				// Appended materials are switched to the Standard shader. An 8x8 main texture has
				// its first pixel copied into the material color.
				mats[R.materials.Length + i].shader = Shader.Find("Standard");
				
				
				Texture T = mats[R.materials.Length + i].GetTexture("_MainTex");
				if(T)
				{
					int w = T.width;
					int hh = T.height;
					if(w==8 && hh == 8)
					{
						mats[R.materials.Length + i].color = (T as Texture2D).GetPixel(0,0);
					}
					
				}
				
						
					
			}
			
			
			
			R.materials = mats;
			
			
			
			
		
		}
		
	
			
		if(MF)
		{
			
			if(MF.mesh)
			{
				
				int vlen = F.mesh.vertices.Length;
				
               
				Vector3[] newvertices = new Vector3[F.mesh.vertices.Length + MF.mesh.vertices.Length];
		        System.Array.Copy(F.mesh.vertices, newvertices, F.mesh.vertices.Length);
				System.Array.Copy(MF.mesh.vertices,0,newvertices, F.mesh.vertices.Length,MF.mesh.vertices.Length);
				
				// Both passes move o's vertices from o's local space through world space into F's
				// local space. For example, with F at the origin, o at (5,0,0) maps vertex (0,0,0)
				// to (5,0,0).
				transforvertices(o.transform.localToWorldMatrix,ref newvertices,F.mesh.vertices.Length,MF.mesh.vertices.Length);
				transforvertices(F.gameObject.transform.worldToLocalMatrix,ref newvertices,F.mesh.vertices.Length,MF.mesh.vertices.Length);
				F.mesh.vertices = newvertices;
		        
		        
		        Vector3[] newnormals = new Vector3[vlen + MF.mesh.normals.Length];
		        System.Array.Copy(F.mesh.normals, newnormals, vlen);
				System.Array.Copy(MF.mesh.normals,0,newnormals, vlen,MF.mesh.normals.Length);
				F.mesh.normals = newnormals;
		        
		        
		        // The array is sized by vertex count, so UVs missing from either mesh stay zero.
		        Vector2[] newuv = new Vector2[vlen + MF.mesh.vertices.Length];
				
				if(F.mesh.uv.Length!=0)
		        	System.Array.Copy(F.mesh.uv, newuv, vlen);
				if(MF.mesh.uv.Length!=0)
					System.Array.Copy(MF.mesh.uv,0,newuv, vlen,MF.mesh.uv.Length);
				F.mesh.uv = newuv;
				
				int j;
				int count = F.mesh.subMeshCount;
					
				F.mesh.subMeshCount = F.mesh.subMeshCount + MF.mesh.subMeshCount; 
				
				for(j=0;j<MF.mesh.subMeshCount;j++)
				{	
					int[] indices = MF.mesh.GetTriangles(j);
					// trianglesOffset shifts each index past F's old vertices. For example, with
					// vlen 100, child index 0 becomes 100. This requires the vertices to be set
					// before this call.
					F.mesh.SetTriangles(indices, count+j, requireRecalculateIndices:true, trianglesOffset:vlen);
				}
				
				
				
			}
		
		}
	
	
		
		
		for(i=0;i<len;i++)
		{
			meshutils.merge(o.transform.GetChild(i).gameObject,R,F);
			
		}
	
	
	}

	void Start()
	{
		
	}

    // Update is called once per frame
    void Update()
    {
        

    }
}
