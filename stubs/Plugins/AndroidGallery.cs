// Stands in for the LukeWaffel Android Gallery asset (namespace LukeWaffel.AndroidGallery): the
// Singleton<T> base that gives the one AndroidGallery component, OpenGallery with its
// OnImageLoadedCallback, GetPath and GetSprite. There is no Android gallery here: OpenGallery
// answers at once with the file in AndroidGallery.cheminChoisi, which the player or a test sets
// (initially the environment variable ANDROIDGALLERY_CHEMIN); null or empty means the user backs
// out of the gallery, and the callback is not called.
using System;
using System.IO;
using UnityEngine;

namespace LukeWaffel.AndroidGallery
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        /// <summary>
        /// The component, created on an object of its own the first time it is asked for, and again
        /// once that object has been destroyed.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }

    public class AndroidGallery : Singleton<AndroidGallery>
    {
        public delegate void OnImageLoadedCallback();

        public static string cheminChoisi = Environment.GetEnvironmentVariable("ANDROIDGALLERY_CHEMIN");

        private string chemin = "";

        public void OpenGallery(OnImageLoadedCallback callback)
        {
            if (string.IsNullOrEmpty(cheminChoisi))
            {
                return;
            }
            chemin = cheminChoisi;
            if (callback != null)
            {
                callback();
            }
        }

        public string GetPath()
        {
            return chemin;
        }

        /// <summary>
        /// The chosen file decoded as an image; null when there is none or it is not an image.
        /// </summary>
        public Sprite GetSprite()
        {
            if (chemin == "" || !File.Exists(chemin))
            {
                return null;
            }
            Texture2D texture = new Texture2D(2, 2);
            if (!texture.LoadImage(File.ReadAllBytes(chemin)))
            {
                return null;
            }
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
