/*
 * Inspector-editable list of cloth packs, each holding a cloth type, a sex, and model, texture and
 * colour indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterCreationData : MonoBehaviour {

	[System.Serializable]
	public class Pack : object {
		public string name;
		public CustomizerDAO.ClothType type;
		public CustomizerDAO.Sex sex;
		public int model;
		public int texture;
		public int color;

		public Pack(CustomizerDAO.ClothType _type, CustomizerDAO.Sex _sex, int _model, int _texture, int _color)
        {
			// The enums format as their member names, so the name reads as type, sex and model
			// number separated by spaces.
			name = _type + " " + _sex + " "+_model;
			type = _type;
			sex = _sex;
            model = _model;
            texture = _texture;
            color = _color;
        }
    };

    public List<CharacterCreationData.Pack> data;

}
