/*
 * Entity view that uses AbstractView's linking and destroy handling unchanged.
 */
using Entitas;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameFramework.DataTable;
using GameSlash;

public class DeformationView : AbstractView 
{
    
}
