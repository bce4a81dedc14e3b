/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using System.Xml.Serialization;
using UnityEngine;

public class FonctionMC : MonoBehaviour
{
	
}
