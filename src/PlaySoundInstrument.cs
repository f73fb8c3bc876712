/*
 * Maps instrument enum values to a sound-name suffix and starts or stops the matching
 * "instrument_" sound on a player's sound manager. Several instruments share one suffix, such as
 * Piano1 and Piano2 both using "piano", so those instruments play and stop the same sound name.
 * Both methods do nothing when the manager is null or the instrument has no entry in the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaySoundInstrument
 {

    /// <summary>
    /// Static lookup shared by both methods; instruments missing from it are ignored. The
    /// initializer adds each pair with Add, so a repeated key would throw when the class is first
    /// initialized.
    /// </summary>
    static Dictionary<InstrumentDAO.Instrument, string> instruments_audios = new Dictionary<InstrumentDAO.Instrument, string>(){
        { InstrumentDAO.Instrument.Bass1, "bajo" },
        { InstrumentDAO.Instrument.Bass2, "bajo_hard" },
        { InstrumentDAO.Instrument.Bass3, "bajo_hard" },
        { InstrumentDAO.Instrument.Ukelele, "ukelele" },
        { InstrumentDAO.Instrument.GuitarAcoustic1, "guitar" },
        { InstrumentDAO.Instrument.GuitarElectric1, "guitar_electric" },
        { InstrumentDAO.Instrument.GuitarGibsonFlying, "guitar_hard" },
        { InstrumentDAO.Instrument.GuitarDoubleNeck, "guitar_electric" },
        { InstrumentDAO.Instrument.Piano1, "piano" },
        { InstrumentDAO.Instrument.Piano2, "piano" },
        { InstrumentDAO.Instrument.Piano3, "piano_hard" },
        { InstrumentDAO.Instrument.SynthAnalog1, "synth" },
        { InstrumentDAO.Instrument.SynthAnalog2, "synth" },
        { InstrumentDAO.Instrument.RithmBox1, "dj" },
        { InstrumentDAO.Instrument.RithmBox2, "dj_hard" },
        { InstrumentDAO.Instrument.Harmonica, "harmonica" },
        { InstrumentDAO.Instrument.Trumpet1, "trumpet" },
        { InstrumentDAO.Instrument.Trumpet2, "trumpet" },
        { InstrumentDAO.Instrument.Saxo1, "sax" },
        { InstrumentDAO.Instrument.Saxo2, "sax" },
        { InstrumentDAO.Instrument.Violin1, "violin" },
        { InstrumentDAO.Instrument.Violin2, "violin" },
        { InstrumentDAO.Instrument.Violin3, "violin" },
        { InstrumentDAO.Instrument.Djembe1, "jambe" },
        { InstrumentDAO.Instrument.Djembe2, "jambe" },
        { InstrumentDAO.Instrument.Drums1, "drums" },
        { InstrumentDAO.Instrument.Drums2, "drums" }
    };
    /// <summary>
    /// Builds the sound name by prefixing the table value, for example Bass2 gives
    /// "instrument_bajo_hard", and passes 1.8 as the delay argument.
    /// </summary>
    public static void PlayInstrument(PlayerSoundManager sm, InstrumentDAO.Instrument inst)
    {
        if (sm != null && instruments_audios.ContainsKey(inst))
        {

            sm.playSoundDelay("instrument_" + instruments_audios[inst], 1.8f);
        }
    }
    /// <summary>
    /// Builds the same name as PlayInstrument, so a stop matches an earlier play of any instrument
    /// that shares the suffix.
    /// </summary>
    public static void StopInstrument(PlayerSoundManager sm, InstrumentDAO.Instrument inst)
    {
        if (sm != null && instruments_audios.ContainsKey(inst))
        {
            sm.stopSound("instrument_" + instruments_audios[inst]);
        }
    }
}
