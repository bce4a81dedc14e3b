/*
 * Serializable note of a Ticket: text, DateFiltre date, emitter id (-1 until set), contact mode,
 * listPJ strings and a bool flag that starts true.
 */
using System.Collections.Generic;


[System.Serializable]
public class NoteTicket
{

    public string note;
    public DateFiltre date;
    public int idEmmetteur;
    public string modeDeContact;
    public List<string> listPJ;
    public bool privePelradex;

    public NoteTicket()
    {
        this.note = "";
        this.date = new DateFiltre();
        this.idEmmetteur = -1;
        this.listPJ = new List<string>();
        this.modeDeContact = "";
        this.privePelradex = true;
    }

}
