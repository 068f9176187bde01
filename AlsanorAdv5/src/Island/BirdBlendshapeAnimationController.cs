/*
 * Feeds a bird shader with per-vertex and per-renderer data. Awake captures the inverse starting
 * transform and tags each vertex with one random index. Start pushes that matrix and the world
 * rotation into a property block, once or every frame while the flag stays set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
  public class BirdBlendshapeAnimationController : MonoBehaviour
  {
    public MeshFilter MeshFilter;
    public MeshRenderer MeshRenderer;

    public bool updateRotationsEveryFrame;

    private Vector4 rotation;
    private Material blendShapeMaterial;
    private Matrix4x4 invMatrix;
    /// <summary>
    /// Ensures the inverse matrix is captured only once, from the transform as it stood in Awake.
    /// </summary>
    private bool matrixCalculated;
    private readonly int Rotations0Id = Shader.PropertyToID("_Rotation");
    private readonly int InvMatrixId = Shader.PropertyToID("_InvMatrix");
    private MaterialPropertyBlock materialPropertyBlock;

    private void Awake()
    {
      SetIdsToMesh();
    }

    
    private void Start()
    {
      this.materialPropertyBlock = new MaterialPropertyBlock();
      this.MeshRenderer.GetPropertyBlock(materialPropertyBlock);
      // The matrix goes into this renderer's property block, so each bird keeps its own.
      this.materialPropertyBlock.SetMatrix(this.InvMatrixId, this.invMatrix);
      this.MeshRenderer.SetPropertyBlock(materialPropertyBlock);

      if (updateRotationsEveryFrame)
      {
        StartCoroutine(UpdateRotationsRoutine());
      }
      else
      {
        SetRotations();
      }
    }

    private void Update()
    {
    }

    /// <summary>
    /// The flag is rechecked on each pass, so clearing it ends the loop, and setting it again later
    /// does not restart it.
    /// </summary>
    private IEnumerator UpdateRotationsRoutine()
    {
      while (updateRotationsEveryFrame)
      {
        this.SetRotations();
        yield return new WaitForEndOfFrame();
      }
    }

    private void SetRotations()
    {
      this.materialPropertyBlock.SetMatrix(this.InvMatrixId, this.invMatrix);

      Quaternion rot = transform.rotation;
      rot.x = rot.x;
      rot.y = rot.y;
      rot.z = rot.z;
      rot.w = rot.w;
      // Quaternion components are packed as x, y, z, w into _Rotation, in world space.
      this.rotation = new Vector4(rot.x, rot.y, rot.z, rot.w);
      this.materialPropertyBlock.SetVector(this.Rotations0Id, this.rotation);
      this.MeshRenderer.SetPropertyBlock(materialPropertyBlock);
    }
    
    private void SetIdsToMesh()
    {
      if (blendShapeMaterial == null)
      {
        this.blendShapeMaterial = this.MeshRenderer.sharedMaterial;
      }

      if (matrixCalculated == false)
      {
        matrixCalculated = true;
        this.invMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.localScale);
        this.invMatrix = this.invMatrix.inverse;
      }

      if (this.MeshFilter == null)
      {
        return;
      }

      // Reading MeshFilter.mesh gives this renderer its own mesh copy, so the UV edit leaves the
      // shared asset untouched.
      int vertexCount = this.MeshFilter.mesh.vertexCount;
      List<Vector4> specialIds = new List<Vector4>();
      // The mesh needs a second UV set with one entry per vertex, since it is indexed up to
      // vertexCount.
      Vector2[] secondUV = this.MeshFilter.mesh.uv2;
      // Integer Range excludes the maximum, giving 0 to 4, and the one value is shared by every
      // vertex of this bird.
      int randomIndex = Random.Range(0, 5);
      for (int i = 0; i < vertexCount; i++)
      {
        specialIds.Add(new Vector4(secondUV[i].x, secondUV[i].y, randomIndex, 0));
      }

      this.MeshFilter.mesh.SetUVs(1, specialIds);
    }
  }
}
