/*
 * Serializable shape of the jukebox layout: an ID and ordered lists of playlists, each with a
 * label, a logo name and playlist IDs. remplirListPlaylistAvecListAnimation cascades from the
 * catalogue to every list, turning stored IDs into playlist objects.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

[System.Serializable]
public class JB_StructureCatalogueJukebox
{
	public int ID = -1;
	public List<JB_StructureListPlaylist> listListPlaylist = new List<JB_StructureListPlaylist>();

	public void remplirListPlaylistAvecListAnimation(List<AnimationAutomate> inListAnimation)
	{
		for (int indexListPlaylist = 0; indexListPlaylist < listListPlaylist.Count; indexListPlaylist++)
		{
			listListPlaylist[indexListPlaylist].remplirListPlaylistAvecListAnimation(inListAnimation);
		}
	}
}

[System.Serializable]
public class JB_StructureListPlaylist
{
	public string labelList = "";
	public List<int> listIdPlaylist = new List<int>();
	public List<AnimationAutomate> listPlaylist = new List<AnimationAutomate>();
	public string nomLogo = "";


	public void remplirListPlaylistAvecListAnimation(List<AnimationAutomate> inListAnimation)
	{
		// Rebuilt from scratch on each call, in listIdPlaylist order; IDs with no matching
		// animation are left out.
		listPlaylist.Clear();
		for (int indexIdPlaylist = 0; indexIdPlaylist < listIdPlaylist.Count; indexIdPlaylist++)
		{
			AnimationAutomate unePlaylist = AnimationAutomate.recupAnimationDansListeAnimationVsId(listIdPlaylist[indexIdPlaylist], inListAnimation);
			if (unePlaylist != null)
			{
				listPlaylist.Add(unePlaylist);
			}
		}
	}
}
