/*
 * Keeps a string-keyed registry of Texture2D objects decoded from raw image bytes, so callers
 * create, look up, destroy one, or destroy all textures through one instance. Each public method
 * catches exceptions and writes them to the console instead of rethrowing, so failures show up as
 * null results or do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity
{
    /*
     * Resources manager
     * Controll creation and releasing of UnityEngine textures
     * */
    public class ResourcesManager
    {
        //container for images
        private Dictionary<string, Texture2D> m_textures2d = new Dictionary<string, Texture2D>();
        // Use this for initialization
        public ResourcesManager()
        {

        }

        public Texture2D CreateTexture2D(string strKey, byte[] data)
        {
            Texture2D result = null;
            try
            {
                if (m_textures2d.ContainsKey(strKey))
                {
                    // A duplicate key throws here, and the catch below turns that into a null
                    // return; the texture already stored under the key stays in place.
                    throw new syvelinException(EError.Failed, "Texture2D with associated key " + strKey + " already exist");
                }

                // LoadImage resizes the texture to the decoded image, so 2x2 is only a starting
                // size.
                result = new Texture2D(2, 2, TextureFormat.PVRTC_RGBA4, false);
                result.LoadImage(data);
                result.Apply(false, false);

                // The texture is registered only after loading, so DestroyAllResources will later
                // destroy it along with the rest.
                m_textures2d.Add(strKey, result);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }
        public void DestoryTexture2D(string strKey)
        {
            try
            {
                if (m_textures2d.ContainsKey(strKey))
                {
                    // An unknown key does nothing; removing the entry stops GetTexture2D from
                    // returning the destroyed texture.
                    UnityEngine.Object.Destroy(m_textures2d[strKey]);
                    m_textures2d[strKey] = null;
                    m_textures2d.Remove(strKey);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        public Texture2D GetTexture2D(string strKey)
        {
            Texture2D result = null;
            try
            {
                // A missing key yields null, the same value a failed create returns.
                if (m_textures2d.ContainsKey(strKey))
                {
                    result = m_textures2d[strKey];
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }
        #region free memory routine
        /*
         * 
         * Free all associated memory with resources
         * textures
         * */
        public void DestroyAllResources()
        {
            try
            {
                // The textures are destroyed and the dictionary is emptied before GC.Collect, so
                // this class holds no references when the collection runs.
                free_texture2d();

                GC.Collect();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        private void free_texture2d()
        {
            try
            {
                foreach (KeyValuePair<string, Texture2D> pair in m_textures2d)
                {
                    UnityEngine.Object.Destroy(pair.Value);
                }

                // Clear runs after the loop, because changing a dictionary while enumerating it
                // throws.
                m_textures2d.Clear();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        #endregion
    }
}
