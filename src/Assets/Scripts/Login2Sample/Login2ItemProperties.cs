/*
 * Holds one login list entry: texture, colors, display name, host, user, password and a favorite
 * flag, with a copy constructor.
 */
using System;
using UnityEngine;

public class syvelinLogin2ItemProperties {
    public Texture2D texture;
    public bool favorite;
    public Color color       = Color.white;
    public Color nameColor   = Color.white;
    public string name       = String.Empty;
    public string host       = String.Empty;
    public string user       = String.Empty;
    public string password   = String.Empty;

    public syvelinLogin2ItemProperties() {
    }

    /// <summary>
    /// Copies all eight fields; the texture is a reference, so the copy shares the same Texture2D.
    /// </summary>
    public syvelinLogin2ItemProperties(syvelinLogin2ItemProperties source) {
        color = source.color;
        nameColor = source.nameColor;
        texture = source.texture;
        name = source.name;
        host = source.host;
        user = source.user;
        password = source.password;
        favorite = source.favorite;        
    }
}
