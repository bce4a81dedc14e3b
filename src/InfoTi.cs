/*
 * Static holders shared across scenes: a ticket to display and a constant contact-mode label.
 */
using UnityEngine;

public class InfoTi {

    public static Ticket ticketAafficher = new Ticket();
    public const string modeContactAppli = "Appli Pelradex";
}
