/*
 * Holds the layout settings for one block of a question: layout elements for the whole block, its
 * text, its image and its sound pictogram, plus integer pointers for background, colour,
 * typography, image mask and pictogram. The default constructor sets every pointer to -1, the
 * maximum text size to 0 and every layout element to null. The copy constructor gives the copy its
 * own MiseEnPageElement instances instead of the source's references.
 */
using UnityEngine;

[System.Serializable]
public class ExtensionGraphiqueDataBlock
{

	//-- rappel des infos mise en page
	public MiseEnPageElement miseEnPageBlocEntier;	
		/// <summary>
		/// The default constructor sets these pointer fields to -1 as well, so both initialisations
		/// must be changed together.
		/// </summary>
		public int pointerFondBlocEntier=-1;		
		public int pointerCouleurFondBlocEntier=-1;
		
	public int pointerTypo=-1;
	public int pointerCouleurTexte=-1;
		public int tailleTexteMAX;
	public MiseEnPageElement miseEnPageTexte;

	public int pointerMaskSurImage=-1; //~idximage
	public MiseEnPageElement miseEnPageImage;

	public int pointerPictosSon=-1;
	public MiseEnPageElement miseEnPagePictoSon;

		public ExtensionGraphiqueDataBlock()
		{
			pointerFondBlocEntier=-1;		
			pointerCouleurFondBlocEntier=-1;
			miseEnPageBlocEntier=null;
			pointerTypo=-1;
			pointerCouleurTexte=-1;
			tailleTexteMAX=0;
			miseEnPageTexte=null;
			pointerMaskSurImage=-1;
			miseEnPageImage=null;
			pointerPictosSon=-1;
			miseEnPagePictoSon=null;

		}

		/// <summary>
		/// Each layout element is rebuilt through the MiseEnPageElement copy constructor rather
		/// than assigned, while the int fields are copied by value.
		/// </summary>
		public ExtensionGraphiqueDataBlock(ExtensionGraphiqueDataBlock inExtensionGraphiqueDataBlock)
	{
			miseEnPageBlocEntier=new MiseEnPageElement(inExtensionGraphiqueDataBlock.miseEnPageBlocEntier);
			pointerFondBlocEntier=inExtensionGraphiqueDataBlock.pointerFondBlocEntier;
			pointerCouleurFondBlocEntier=inExtensionGraphiqueDataBlock.pointerCouleurFondBlocEntier;
			pointerTypo=inExtensionGraphiqueDataBlock.pointerTypo;
			pointerCouleurTexte=inExtensionGraphiqueDataBlock.pointerCouleurTexte;
			tailleTexteMAX=inExtensionGraphiqueDataBlock.tailleTexteMAX;
			// A null text, image or sound-pictogram layout in the source stays null in the copy
			// rather than being passed to the MiseEnPageElement constructor.
			if (inExtensionGraphiqueDataBlock.miseEnPageTexte!=null)
			{
				miseEnPageTexte=new MiseEnPageElement(inExtensionGraphiqueDataBlock.miseEnPageTexte);
			}else{ miseEnPageTexte=null;}
			pointerMaskSurImage=inExtensionGraphiqueDataBlock.pointerMaskSurImage;
			if (inExtensionGraphiqueDataBlock.miseEnPageImage!=null)
			{
				miseEnPageImage=new MiseEnPageElement(inExtensionGraphiqueDataBlock.miseEnPageImage);
			}else{miseEnPageImage=null;}
			pointerPictosSon=inExtensionGraphiqueDataBlock.pointerPictosSon;
			if (inExtensionGraphiqueDataBlock.miseEnPagePictoSon!=null)
			{
				miseEnPagePictoSon=new MiseEnPageElement(inExtensionGraphiqueDataBlock.miseEnPagePictoSon);
			}else{miseEnPagePictoSon=null;}
		}
}
