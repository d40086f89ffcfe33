/*
 * At startup, picks a scale suffix from the screen definition and points each listed atlas's
 * replacement at the Resources atlas of the same name plus that suffix.
 */
using System.IO;
using UnityEngine;

public class AtlasManager : MonoBehaviour
{
    public UIAtlas[] atlasReferences;

    private void Awake()
    {
        var screenDefinition = ScreenUtil.GetScreenDefinition();
        var scaling = "@1x";
        switch ( screenDefinition )
        {
            case ScreenDefinition.Standard: scaling = "@1x"; break;
            case ScreenDefinition.High: scaling = "@2x"; break;
            case ScreenDefinition.UltraHigh: scaling = "@4x"; break;
        }
        foreach( UIAtlas atlas in atlasReferences )
        {
            // Example: an atlas named Menu on a High screen loads Atlases/Menu@2x, and a missing
            // asset leaves replacement null.
            var atlasName =Path.Combine( "Atlases" , atlas.name + scaling );
            atlas.replacement = Resources.Load( atlasName, typeof( UIAtlas ) ) as UIAtlas;
        }
    }
}
