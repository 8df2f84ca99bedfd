/// <summary>
/// Game state passed to setStatus. Login and registration set INIT_GAME, which leads on to START
/// and then GAME, as each value notes.
/// </summary>
public enum GAME_STATUS
{
    NONE,            // noch kein Spiel: Anfangszustand bis zum Login
    LOGIN,           // Auswahl eines ThemenFeldes   Anmeldung/registrierung/gast/abmelden/sprachenauswahl etc...
    INIT_GAME,       // Initialisierung des Spiels  -> START
    START,           // es startet ein neues Spiel   -> GAME
    GAME,            // im Spiel befindlich
    PAUSE,           // gerade pausiert
    MOVE_OK,         // ein Move wurde erfolgreich ausgeführt
    UNDO_OK,         // ein Move wurde erfolgreich undo(ne) ausgeführt
    MOVE_ERROR,       // beim ausfüren (move oder undo) ist was schief gegagangen
    MOVE_NOT_ALLOWED,   // move zur Zeit nicht erlaubt z.b. kein move mehr, kein Feld mehr etc..
    UNDO_NOT_ALLOWED,   // undo zur Zeit nicht erlaubt
    YOU_WON,         // User hat gewonnen
    YOU_LOST,         // User hat verloren
    NO_TASK_GENERATED,   // Generator nicht erfolgreich
    GAME_OVER       // ENDE von Game
};
