/*
 * Scriptable asset that maps drink ids to sprites. Ids are parsed as 1-based integers into two
 * arrays, one for drink sprites and one for reflections. Any lookup that fails returns null.
 */
using System;
using NLog;
using UnityEngine;

namespace Alsanor.Adv5.Cafe
{
    [CreateAssetMenu(fileName = "drink_asset_library" , menuName = "June's Journey/Drink Library")]
    public class DrinkLibrary : ScriptableObject
    {
        [SerializeField] private Sprite[] DrinkAssetSprites;
        [SerializeField] private Sprite[] DrinkReflectionAssetSprites;
        private readonly Log Log = Log.Logger<DrinkLibrary>();

        public Sprite GetDrinkSprite(string drinkId)
        {
            try
            {
                // Id "3" maps to index 2. A non-numeric or null id, or a negative index such as
                // the one from "0", throws; the exception is caught and a warning is logged. An
                // index past the end returns null without a warning.
                var index = int.Parse(drinkId) - 1;
                if (index < DrinkAssetSprites.Length)
                {
                    return DrinkAssetSprites[index];
                } 
            }
            catch (Exception)
            {
                Log.Warn("could not find asset for drink '{0}'", drinkId);
                return null;
            }

            return null;
        }
        
        public Sprite GetDrinkReflectionSprite(string drinkId)
        {
            try
            {
                // Same mapping and failure handling as GetDrinkSprite, applied to the reflection
                // array.
                var index = int.Parse(drinkId) - 1;
                if (index < DrinkReflectionAssetSprites.Length)
                {
                    return DrinkReflectionAssetSprites[index];
                } 
            }
            catch (Exception)
            {
                Log.Warn("could not find reflection asset for drink '{0}'", drinkId);
                return null;
            }

            return null;
        }
    }
}
