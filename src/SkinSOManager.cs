using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skins: each one's art, animator controllers and character sounds. MainProcess.SkinIndex
/// indexes data.
/// </summary>
public class SkinSOManager : ScriptableObject {
    public List<SkinSO> data = new List<SkinSO>();

    [Serializable] public class SkinSO {
        public SkinData skinData = new SkinData();
        public CharacterSoundFX characterSoundFX = new CharacterSoundFX();
    }

    [Serializable] public class SkinData {
        public bool isUnlocked = false;
        public Sprite skinLocked, skinUnlocked, skinName, condition;
        public RuntimeAnimatorController rabbitController, womanController, leafController;
    }

    [Serializable] public class CharacterSoundFX {
        public AudioClip soundFX_rabbit, soundFX_knock, soundFX_womanScream;
        /// <summary>
        /// 0 is the herb drop, 1 the hand drop.
        /// </summary>
        public AudioClip[] soundFX_drop;
    }
}
