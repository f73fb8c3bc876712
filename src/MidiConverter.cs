/*
 * Reads text dumps of MIDI files and turns each into a slot-by-slot note string that is written to
 * the log. Init parses every asset in midiTxt, keeps note-on events with nonzero velocity,
 * converts their tick times to slot indexes and takes the track length from the track-end events.
 * That length is rounded up to the next fixed size. Notes are then sorted into one slot list per
 * channel 1 to 5, and Convertir encodes the channel 1 notes. The shared lists are cleared at the
 * start of each file, so the conversion methods must only run after Init has filled them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MidiConverter : MonoBehaviour
{
    public tipoDeProcesos procesar;
    public TextAsset[] midiTxt;
    float startTime;
    /// <summary>
    /// Fixed track lengths in slots, each one less than a power of two; a song is padded up to the
    /// first of these that is larger than its last slot.
    /// </summary>
    int [] minimoTrackLen = new int[]{ 15, 31, 63, 127, 255, 511, 1023 };
    /// <summary>
    /// Every kept note event of the current file, in file order, before it is placed in a channel
    /// list.
    /// </summary>
    List <infoNota> tickInfoRaw = new List<infoNota>();
    /// <summary>
    /// tickInfo1 to tickInfo5 hold one entry per slot for channels 1 to 5, null where that channel
    /// has no note.
    /// </summary>
    List <infoNota> tickInfo1= new List<infoNota>();
    List <infoNota> tickInfo2= new List<infoNota>();
    List <infoNota> tickInfo3= new List<infoNota>();
    List <infoNota> tickInfo4= new List<infoNota>();
    List <infoNota> tickInfo5= new List<infoNota>();
    List <infoNota> allNotes = new List <infoNota>();
    /// <summary>
    /// escala is the number of semitones per octave; beat is the number of MIDI ticks per slot and
    /// is reset from each file's header.
    /// </summary>
    int escala = 12, beat = 240;
    public enum tipoDeProcesos
    {
        bateria,
        instrumento
    }
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    void Init()
    {
        startTime = Time.realtimeSinceStartup;
		
        foreach(TextAsset midi in midiTxt)
        {
            tickInfoRaw.Clear();
            tickInfo1.Clear();
            tickInfo2.Clear();
            tickInfo3.Clear();
            tickInfo4.Clear();
            tickInfo5.Clear();
            allNotes.Clear();
            string content = midi.text;
            string[] lines = content.Split("\n"[0]);
            int endTrack = 0;

            string[] firstLine = lines[0].Split(" "[0]);
            // The fourth token of the header line is the ticks per quarter note; a slot is a
            // quarter of that, so 480 ticks per quarter gives 120 ticks per slot.
            int ticksForQuarter = int.Parse(firstLine[3]);
            beat = ticksForQuarter / 4;
            foreach (string line in lines)
            {
                
                infoNota iN = new infoNota();
                string[] data = line.Split(" "[0]);
                // Only event lines shaped like "<tick> On ch=<c> n=<n> v=<v>" pass this test;
                // other lines are only checked for track end.
                if (data.Length > 4 && data[1].Contains("On") && data[2].Contains("ch=") && data[3].Contains("n=")&& data[4].Contains("v="))
                {
                    data[4] = data[4].Replace("v=", string.Empty);
                    iN.volumen = int.Parse(data[4]);

                    // Events with velocity 0 are dropped, so note-offs written as zero-velocity
                    // note-ons never reach the lists.
                    if (iN.volumen > 0)
                    {
                        iN.posicion = Mathf.RoundToInt(int.Parse(data[0]));
                        string t = data[1];
                        if (t == "On")
                        {
                            // onOff is true only when the token is exactly "On"; other tokens that
                            // contain "On" leave it false.
                            iN.onOff = true;
                        }

                        data[2] = data[2].Replace("ch=", string.Empty);
                        iN.canal = int.Parse(data[2]);
                        data[3] = data[3].Replace("n=", string.Empty);
                        iN.nota = int.Parse(data[3]);
                        
                        tickInfoRaw.Add(iN);
                    }
                }

                if (data.Length > 2 && data[1].Contains("Meta") && data[2].Contains("TrkEnd"))
                {
                    // The track length is the largest track-end tick seen, in slots; with 120
                    // ticks per slot a track end at tick 4800 gives slot 40.
                    if((int.Parse(data[0])/beat) > endTrack)
                        endTrack = (int.Parse(data[0])/beat);
                }
            }

            int endTrackAux = endTrack;
            // Rounds up to the first fixed length greater than the measured one: 40 becomes 63 and
            // 63 becomes 127. A value of 1023 or more is left as it is.
            for(int i = 0; i < minimoTrackLen.Length; i++)
            {
                if(endTrackAux < minimoTrackLen[i])
                {
                    endTrackAux = minimoTrackLen[i];
                    break;
                }
            }
            endTrack = endTrackAux;

            Debug.Log("endTrack: "+endTrack);

            // Each channel list gets endTrack + 1 entries, so slot indexes 0 to endTrack are
            // valid.
            for(int i = 0; i <= endTrack; i++)
            {
                tickInfo1.Add(null);
                tickInfo2.Add(null);
                tickInfo3.Add(null);
                tickInfo4.Add(null);
                tickInfo5.Add(null);
            }

            for(int i = 0; i< tickInfoRaw.Count; i++)
            {
                // Replaces the tick time with its slot index in place, so posicion means a slot
                // from here on.
                tickInfoRaw[i].posicion = ConvertirPosicionATrack(tickInfoRaw[i].posicion);

                if(tickInfoRaw[i].onOff)
                {
                    tickInfoRaw[i].notaTxt = ConvertirTeclaANota(tickInfoRaw[i].nota);
                }

                // Only channel 1 notes go into allNotes, the list Convertir encodes; channels 2 to
                // 5 only fill their slot lists, and other channels are ignored.
                if(tickInfoRaw[i].canal == 1)
                {
                    allNotes.Add(tickInfoRaw[i]);
                    // A later note in the same slot of the same channel overwrites the earlier one
                    // in the slot list, while allNotes keeps both.
                    tickInfo1[tickInfoRaw[i].posicion]= tickInfoRaw[i];
                }
                else if(tickInfoRaw[i].canal == 2)
                {
                    tickInfo2[tickInfoRaw[i].posicion]= tickInfoRaw[i];
                }
                else if(tickInfoRaw[i].canal == 3)
                {
                    tickInfo3[tickInfoRaw[i].posicion]= tickInfoRaw[i];
                }
                else if(tickInfoRaw[i].canal == 4)
                {
                    tickInfo4[tickInfoRaw[i].posicion]= tickInfoRaw[i];
                }
                else if(tickInfoRaw[i].canal == 5)
                {
                    tickInfo5[tickInfoRaw[i].posicion]= tickInfoRaw[i];
                }
                    
            }

            Convertir(endTrack);
        }
    }

    /// <summary>
    /// Builds one entry per slot from 0 to trackLen, joined by "#". Each note is
    /// "onOff,volume,name", notes in the same slot are joined by "@", and an empty slot is "x". For
    /// example, slots 0 and 2 filled and slot 1 empty give "True,0.79,c5#x#True,1.00,e5".
    /// </summary>
    void Convertir(int trackLen)
    {
        string dataF = string.Empty;
        List<string> instru = new List<string>();
        for(int i = 0; i <= trackLen; i++)
        {
            instru.Add(null);
        }

        foreach(infoNota n in allNotes)
        {
            if(n != null)
            {
                // Velocity is scaled to 0..1 and written with two decimals, so 100 becomes 100 /
                // 127 ≈ 0.787, shown as "0.79".
                float vol = n.volumen/127f;
                string a = n.onOff.ToString()+","+vol.ToString("0.00")+","+n.notaTxt;
                if(instru[n.posicion] == null)
                {
                    instru[n.posicion] = a;
                }
                else
                {
                    instru[n.posicion] = instru[n.posicion] + "@" + a;
                }
            }
        }

        for(int i = 0; i <= trackLen; i++)
        {
            if(instru[i] != null)
            {
                dataF = dataF + instru[i]+ "#" ;
            }
            else
            {
                dataF += "x#";
            }
        }

        // Drops the last "#" so the string ends with the final slot entry.
        dataF= dataF.Substring(0,dataF.Length-1);
        Debug.Log("dataF: "+dataF);
    }

    
    void Update()
    {

    }


    /// <summary>
    /// Encodes channel 1 by walking its slot list in order. A note whose slot equals the previous
    /// note's slot is merged into the previous entry with "@" by cutting the trailing "#" first.
    /// The total time since Init began is printed before the result is logged.
    /// </summary>
    void ConvertirInstrumento()
    {
        string dataF = string.Empty;
        int lastV = -1;
        foreach(infoNota n in tickInfo1)
        {
            if(n != null)
            {
                float vol = n.volumen/127f;
                if(lastV == n.posicion)
                {
                    dataF= dataF.Substring(0,dataF.Length-1);
                    dataF = dataF+ "@"+ n.onOff.ToString()+","+vol.ToString("0.00")+","+n.notaTxt + "#";
                }
                else
                {
                    dataF = dataF+ n.onOff.ToString()+","+vol.ToString("0.00")+","+n.notaTxt + "#";
                }

                lastV = n.posicion;
            }
            else
            {
                dataF += "x#";
            }

            
        }

        print(string.Empty+ (Time.realtimeSinceStartup-startTime));

        dataF= dataF.Substring(0,dataF.Length-1);
        Debug.Log("dataF: "+dataF);
    }

    /// <summary>
    /// Encodes all five channels slot by slot: within a slot the channel entries are joined by "@"
    /// and the slot ends with "#", e.g. "x@x@True,1.00,c3@x@x#". The last "#" is removed before
    /// logging.
    /// </summary>
    void ConvertirBateria()
    {
        string dataF = string.Empty;
        for(int i = 0; i < tickInfo1.Count; i++)
        {

            if(tickInfo1[i] != null)
            {
                float vol = tickInfo1[i].volumen/127f;
                dataF = dataF+ tickInfo1[i].onOff.ToString()+","+vol.ToString("0.00")+","+tickInfo1[i].notaTxt + "@";
            }
            else
            {
                dataF += "x@";
            }

            if(tickInfo2[i] != null)
            {
                float vol = tickInfo2[i].volumen/127f;
                dataF = dataF+ tickInfo2[i].onOff.ToString()+","+vol.ToString("0.00")+","+tickInfo2[i].notaTxt + "@";
            }
            else
            {
                dataF += "x@";
            }

            if(tickInfo3[i] != null)
            {
                float vol = tickInfo3[i].volumen/127f;
                dataF = dataF+ tickInfo3[i].onOff.ToString()+","+vol.ToString("0.00")+","+tickInfo3[i].notaTxt + "@";
            }
            else
            {
                dataF += "x@";
            }

            if(tickInfo4[i] != null)
            {
                float vol = tickInfo4[i].volumen/127f;
                dataF = dataF+ tickInfo4[i].onOff.ToString()+","+vol.ToString("0.00")+","+tickInfo4[i].notaTxt + "@";
            }
            else
            {
                dataF += "x@";
            }

            if(tickInfo5[i] != null)
            {
                float vol = tickInfo5[i].volumen/127f;
                dataF = dataF+ tickInfo5[i].onOff.ToString()+","+vol.ToString("0.00")+","+tickInfo5[i].notaTxt + "#";
            }
            else
            {
                dataF += "x#";
            }
        }

        dataF= dataF.Substring(0,dataF.Length-1);
        Debug.Log("dataF: "+dataF);
    }

    private int ConvertirPosicionATrack(int pos)
    {
        // Integer division rounds down, so with 120 ticks per slot the ticks 240 to 359 all land
        // in slot 2.
        return pos/beat;
    }

    /// <summary>
    /// Splits a MIDI key number into octave (key / 12) and position within the octave (key % 12)
    /// and returns the name followed by the octave. For example, key 69 gives octave 5 and position
    /// 9, which is "a5". Position 0 falls to the last branch and gives "c", so key 60 becomes "c5".
    /// </summary>
    string ConvertirTeclaANota(int tecla)
    {
        Debug.Log("Entra Nota num: "+tecla);
        int t = tecla;

        int octava = t/escala ;
        int notaNum = t%escala;

        string nombreNota = string.Empty;

        if(notaNum == 9)
        {
            nombreNota = "a";
        }
        else if(notaNum == 10)
        {
            nombreNota = "ab";
        }
        else if(notaNum == 11)
        {
            nombreNota = "b";
        }
        else if(notaNum == 12)
        {
            nombreNota = "c";
        }
        else if(notaNum == 1)
        {
            nombreNota = "cb";
        }
        else if(notaNum == 2)
        {
            nombreNota = "d";
        }
        else if(notaNum == 3)
        {
            nombreNota = "db";
        }
        else if(notaNum == 4)
        {
            nombreNota = "e";
        }
        else if(notaNum == 5)
        {
            nombreNota = "f";
        }
        else if(notaNum == 6)
        {
            nombreNota = "fb";
        }
        else if(notaNum == 7)
        {
            nombreNota = "g";
        }
        else if(notaNum == 8)
        {
            nombreNota = "gb";
        }
        else
        {
            nombreNota = "c";
        }
        Debug.Log("Sale Nota: "+nombreNota+octava);

        return string.Empty+nombreNota+octava;

    }


}
/// <summary>
/// One parsed note event: slot (after conversion), on flag, channel, key number, velocity 0 to 127,
/// and the text note name set only when onOff is true.
/// </summary>
public class infoNota
{
    public int posicion;
    public bool onOff;
    public int canal;
    public int nota;
    public int volumen;
    public string notaTxt;
}
