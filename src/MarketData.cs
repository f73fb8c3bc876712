using UnityEngine;

//El objetivo de esta clase es filtrar algunos de los datos después de combinarlos con los del DAO
[System.Serializable]
public class MarketData {

    public const float ViewsFactor = 0.0005f; //factor para calcular las visualizaciones cuando el vídeo es patrocinado
    public const float OrganicViewsFactor = 0.002f; //factor para calcular las visualizaciones orgánicas
    public const float SuscriptionPerViewFactor = 50f;//porcentaje de entrantes que se conveierten a suscriptores

	public enum MarketLanguages {
		English,
		Spanish,
		Chinese
	}

    /// <summary>
    /// PotentialAudience and MarketCPM are indexed in MarketLanguages order, so the enum and these
    /// arrays must keep the same length and order.
    /// </summary>
    public static float[] PotentialAudience = new float[] {800, 550, 1500};
    public static float[] MarketCPM = new float[]{1.6f, 1.4f, 1.2f};

    public static TargetPublic market_weight = new TargetPublic(.7f, .7f, .3f , .55f);
    /// <summary>
    /// There is one weight set per reference segment, so cpm_weight must keep the same length as
    /// reference_values.
    /// </summary>
    public static TargetPublic[] cpm_weight = new TargetPublic[]{new TargetPublic(.9f, .7f, .2f , .4f),new TargetPublic(.8f, .6f,.4f, .5f), new TargetPublic(.6f, .5f, .6f, .6f),new TargetPublic(.4f, .6f, .8f , .7f),new TargetPublic(.3f, .7f, 1f , .9f)};

    public static float[] reference_values = new float[] { 0.1f, 0.30f, 0.5f, 0.7f, 0.90f};

    public MarketData() {
    }

    public static int getReferenceSegment(float value) {
        // Because value is clamped to 0–1, value * 10 falls between 0 and 10, and halving maps it
        // onto the five reference_values slots.
        value = Mathf.Clamp(value, 0f, 1f);//Protección para que el rango ids se esta dentro del determinado entre 0 y 9 que reference_values tiene 5 items se divide por 2 para sacar el delta.
        int id = (int)(value * 10);
        // For example, 0.45 gives id 4 and segment 2, and 1.0 gives id 10, which is clamped to
        // segment 4.
        return Mathf.Clamp(id / 2, 0, 4);
    }
}
