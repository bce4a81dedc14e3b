/*
 * Describes the graphic extension of a question: a background index, an ID, a graphic version ID
 * and one ExtensionGraphiqueDataBlock per block. The copy constructor duplicates the block list
 * entry by entry. Static fields hold one shared value each across every instance, and a static
 * preload list caches extensions by ID. Adding to that list goes through an ID lookup, so at most
 * one cached entry exists per ID.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ExtensionGraphiqueQuestion
{
	//-- variables en ligne
	public int pointerFond; //idx de l'image de fond dans la liste des image 

	//-- varialbes hors ligne 
	public int ID = -1;	
	public int idVersionGraphique = -1;	


	public List<ExtensionGraphiqueDataBlock> listExtensionGraphiqueDataBlock=new List<ExtensionGraphiqueDataBlock>();

	/// <summary>
	/// The new list is filled through the block copy constructor, so the copy and the source do not
	/// share block objects.
	/// </summary>
	public ExtensionGraphiqueQuestion(ExtensionGraphiqueQuestion inExtensionGraphique)
	{
		ID=inExtensionGraphique.ID;
		idVersionGraphique=inExtensionGraphique.idVersionGraphique;
		pointerFond=inExtensionGraphique.pointerFond;
		this.listExtensionGraphiqueDataBlock=new List<ExtensionGraphiqueDataBlock>();
		for (int i=0; i<inExtensionGraphique.listExtensionGraphiqueDataBlock.Count; i++)
		{
			this.listExtensionGraphiqueDataBlock.Add(new ExtensionGraphiqueDataBlock(inExtensionGraphique.listExtensionGraphiqueDataBlock[i]));
		}
	}

	/// <summary>
	/// The background index defaults to 0, unlike the IDs, which default to -1.
	/// </summary>
	public ExtensionGraphiqueQuestion()
	{
		ID=-1;
		idVersionGraphique=-1;
		pointerFond=0;
		this.listExtensionGraphiqueDataBlock=new List<ExtensionGraphiqueDataBlock>();
	}

	/// <summary>
	/// These static fields are shared by the whole program rather than held per question.
	/// </summary>
	public static ExtensionGraphiqueQuestion extensionActuellementAffiche=null;
	public static ExtensionGraphiqueQuestion extensionSurQuestionAvantModification=null;
	public static QuestionEnLigne questionAvantModification=null;

	//static liste de precharge
	public static List<ExtensionGraphiqueQuestion> listPreCharge=new List<ExtensionGraphiqueQuestion>();
	//-- gestion des précharges
	public static void ajoutExtensionGraphiqueQuestion(ExtensionGraphiqueQuestion inExtensionGraphiqueQuestion)
	{
		// When an entry with the same ID is already cached, the new one is dropped and the first
		// one stays. For example, two extensions that both keep the default ID -1 leave only the
		// first in the list.
		if (recupinExtensionGraphiqueQuestionPrecharge(inExtensionGraphiqueQuestion.ID)==null)
		{
			listPreCharge.Add(inExtensionGraphiqueQuestion);
		}
	}

	//----------------------
	public static ExtensionGraphiqueQuestion recupinExtensionGraphiqueQuestionPrecharge(int inIdExtensionGraphiqueQuestion)
	{
		return recupExtensionGraphiqueQuestionDansListeVsId(inIdExtensionGraphiqueQuestion, listPreCharge);
	}

	//----------------------
	public static ExtensionGraphiqueQuestion recupExtensionGraphiqueQuestionDansListeVsId(int inIdExtensionGraphiqueQuestion, List<ExtensionGraphiqueQuestion> inListExtensionGraphiqueQuestion)
	{
		// This is a linear scan that returns the first entry whose ID matches. It returns null for
		// an empty list or an unknown ID, which is the case the add method relies on.
		for (int i=0; i<inListExtensionGraphiqueQuestion.Count; i++)
		{
			if (inListExtensionGraphiqueQuestion[i].ID==inIdExtensionGraphiqueQuestion)
			{
				return inListExtensionGraphiqueQuestion[i];
			}
		}
		return null;
	}


}
