/*
 * Runs a two-train layout each frame from shared static flags. Start resets every flag and hides
 * the switch arrows, the message box and the locomotive animations. Update then reads the run and
 * switch flags, drives each car's pair of PathFollower components, raises a derailment flag when a
 * switch moves under a train, and copies the capteur sensor states back into the static flags.
 * Each car carries two PathFollower components: index 0 is used when the switch is diverted and
 * index 1 when it is straight. Their distances are kept equal so either one can take over. A
 * non-empty affichemoi opens the message box until bouton_clique closes it.
 */
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.UI;

public class mgateway : MonoBehaviour
{
    /// <summary>
    /// These are static, so every instance and any other class read and write the same values;
    /// Start sets each one back to false.
    /// </summary>
    public static bool marche_train_a;   //variables à afficher dans l'interface
    public static bool marche_train_b;   //variables à afficher dans l'interface
    public static bool train_a_en_gare;   //variables à afficher dans l'interface
    public static bool train_b_en_gare;   //variables à afficher dans l'interface
    public static bool aiguillage1_tout_droit;   //variables à afficher dans l'interface
    public static bool aiguillage2_tout_droit;   //variables à afficher dans l'interface
    public static bool etat_capteur_gare;          //variables à afficher dans l'interface
    public static bool etat_capteur_voie_delestage;    //variables à afficher dans l'interface
    public static bool etat_capteur_voie_tout_droit;    //variables à afficher dans l'interface
    public static bool etat_capteur_locomotive_colision;    //variables à afficher dans l'interface
    public static bool etat_capteur_locomotive2_colision;    //variables à afficher dans l'interface
    public static bool etat_deraillement_train_a;   //variables à afficher dans l'interface
    public static bool etat_deraillement_train_b;   //variables à afficher dans l'interface
    public static string language = "fr";
    public float distanceTravelled;

    public Animator alocomotive;
    public Animator blocomotive;

    /// <summary>
    /// These hold the switch states from the end of the previous Update and are compared with the
    /// current states to detect a flip between frames.
    /// </summary>
    public bool aiguillage1_tout_droit_etat_precedent =false;
    public bool aiguillage2_tout_droit_etat_precedent =false;
    public Text texte_boite_dialogue;
    public static string affichemoi;
    public static bool affichageencours;
    public GameObject[] train_a;
    public GameObject[] train_b;
    public GameObject fd1;
    public GameObject fa1;
    public GameObject fd2;
    public GameObject fa2;
    public GameObject message;
    public capteur capteur_voie_delestage;
    public capteur capteur_voie_tout_droit;
    public capteur capteur_locomotive_colision;
    public capteur capteur_locomotive2_colision;
    public capteur capteur_gare;
    void Start()
    {
        marche_train_a = false;
        marche_train_b = false;
        train_a_en_gare = false;
        train_b_en_gare = false;
        aiguillage1_tout_droit = false;
        aiguillage2_tout_droit = false;
        etat_capteur_gare = false;
        etat_capteur_voie_delestage = false;
        etat_capteur_voie_tout_droit = false;
        etat_capteur_locomotive_colision = false;
        etat_capteur_locomotive2_colision = false;
        etat_deraillement_train_a = false;
        etat_deraillement_train_b = false;
        affichemoi = "";
        affichageencours = false;
        
        fd1.SetActive(false);
        fa1.SetActive(false);
        fd2.SetActive(false);
        fa2.SetActive(false);
        alocomotive.enabled = false;
        blocomotive.enabled = false;
        message.SetActive(false);
        etat_deraillement_train_a = false;
        etat_deraillement_train_b = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (aiguillage1_tout_droit)     //on affiche les flechages selon l'état de l'aiguillage
        {
            fd1.SetActive(true);
            fa1.SetActive(false);

        }
        else
        {
            fd1.SetActive(false);
            fa1.SetActive(true);
        }

        if (aiguillage2_tout_droit)     //on affiche les flechages selon l'état de l'aiguillage
        {
            fd2.SetActive(true);
            fa2.SetActive(false);

        }
        else
        {
            fd2.SetActive(false);
            fa2.SetActive(true);
        }

        


        // Avancement des trains sur les voies
        for (int i = 0; i<train_a.Length; i++){ 
            // Each car needs at least two PathFollower components, taken in the order
            // GetComponents returns them. The disabled one copies the enabled one's distance, so
            // swapping them on a switch change keeps the car in place.
            PathFollower[] tf = train_a[i].GetComponents <PathFollower>();
            if (tf[0].enabled)
            tf[1].distanceTravelled = tf[0].distanceTravelled;
            else
            tf[0].distanceTravelled = tf[1].distanceTravelled;
        }

        if (marche_train_b){                    // on ne va pas chercher le train b si non demandé
            for (int i = 0; i<train_b.Length; i++){
            PathFollower[] tf = train_b[i].GetComponents <PathFollower>();
            if (tf[0].enabled)
            tf[1].distanceTravelled = tf[0].distanceTravelled;
            else
            tf[0].distanceTravelled = tf[1].distanceTravelled;
        }
        }
        // fin avancement train

        PathFollower[] tf_aiguillage1 = train_a[0].GetComponents <PathFollower>();
        // Sets the derailment flag when switch 1 has changed since the last frame while train A's
        // first car is between 45 and 90 along follower 0. For example, a flip at distance 60 sets
        // it, but a flip at 30 or 95 does not. Only Start clears the flag again.
        if ((aiguillage1_tout_droit)!=(aiguillage1_tout_droit_etat_precedent) && (tf_aiguillage1[0].distanceTravelled>45) && (tf_aiguillage1[0].distanceTravelled<90))
        {
            etat_deraillement_train_a = true;
        }

        PathFollower[] tf_aiguillage2 = train_b[0].GetComponents <PathFollower>();
        // Same check for switch 2 and train B, over the range 125 to 165.
        if ((aiguillage2_tout_droit)!=(aiguillage2_tout_droit_etat_precedent) && (tf_aiguillage2[0].distanceTravelled>125) && (tf_aiguillage2[0].distanceTravelled<165))
        {
            etat_deraillement_train_b = true;
        }


        // Beyond distance 91 the switch no longer chooses the path, so whichever follower is
        // enabled keeps going; train B uses a limit of 94.
        bool aretourner_train_a = false;
        PathFollower[] tf_train_a = train_a[0].GetComponents <PathFollower>();
        if (tf_train_a[0].distanceTravelled > 91)
            aretourner_train_a = true;

        // Running sets both followers of every car to speed 5 and stopping sets them to 0, so
        // halting a train never toggles its enabled follower off.
        if (marche_train_a)
        {
            for (int i = 0; i<train_a.Length; i++)
            {
                PathFollower[] pf_train_a = train_a[i].GetComponents <PathFollower>();
                pf_train_a[0].speed = 5;
                pf_train_a[1].speed = 5;
            }
            if (!aretourner_train_a)            //a suffisament avancé sur le chemin
            {
                // Straight selects follower 1 and diverted selects follower 0; the choice is
                // re-applied each frame while the train is still before the limit.
                if (aiguillage1_tout_droit)
                    for (int i = 0; i<train_a.Length; i++)
                {
                    PathFollower[] pf_train_a = train_a[i].GetComponents <PathFollower>();
                    pf_train_a[1].enabled = true;
                    pf_train_a[0].enabled = false;
                    alocomotive.enabled = true;
                }
            else
                for (int i = 0; i<train_a.Length; i++)
                {
                    PathFollower[] pf_train_a = train_a[i].GetComponents <PathFollower>();
                    pf_train_a[0].enabled = true;
                    pf_train_a[1].enabled = false;
                    alocomotive.enabled = true;
                }
            }  
        }
        else
        {
            for (int i = 0; i<train_a.Length; i++)
            {
                PathFollower[] pf_train_a = train_a[i].GetComponents <PathFollower>();
                pf_train_a[0].speed = 0;
                pf_train_a[1].speed = 0;
            } 

        }

        bool aretourner_train_b = false;
        PathFollower[] tf_train_b = train_b[0].GetComponents <PathFollower>();
        if (tf_train_b[0].distanceTravelled > 94)
            aretourner_train_b = true;

        if (marche_train_b)
        {
            for (int i = 0; i<train_b.Length; i++)
            {
                PathFollower[] pf_train_b = train_b[i].GetComponents <PathFollower>();
                pf_train_b[0].speed = 5;
                pf_train_b[1].speed = 5;
            }
            if (!aretourner_train_b)            //a suffisament avancé sur le chemin
            {
                if (aiguillage2_tout_droit)
                    for (int i = 0; i<train_b.Length; i++)
                {
                    PathFollower[] pf_train_b = train_b[i].GetComponents <PathFollower>();
                    pf_train_b[1].enabled = true;
                    pf_train_b[0].enabled = false;
                    blocomotive.enabled = true;
                }
            else
                for (int i = 0; i<train_b.Length; i++)
                {
                    PathFollower[] pf_train_b = train_b[i].GetComponents <PathFollower>();
                    pf_train_b[0].enabled = true;
                    pf_train_b[1].enabled = false;
                    blocomotive.enabled = true;
                }
            }  
        }
        else
        {
            for (int i = 0; i<train_b.Length; i++)
            {
                PathFollower[] pf_train_b = train_b[i].GetComponents <PathFollower>();
                pf_train_b[0].speed = 0;
                pf_train_b[1].speed = 0;
            } 

        }

        // The animator follows the run flag alone, overriding whatever the branch loops above set.
        if (marche_train_a)
            alocomotive.enabled = true;
        else
            alocomotive.enabled = false;


        if (marche_train_b)
            blocomotive.enabled = true;
        else
            blocomotive.enabled = false;

        // This must run after the derailment checks above; updating these values earlier would
        // make the change test always false.
        aiguillage1_tout_droit_etat_precedent = aiguillage1_tout_droit;
        aiguillage2_tout_droit_etat_precedent = aiguillage2_tout_droit;
        etat_capteur_gare = capteur_gare.colision;
        // Station presence comes from the exact name of the object currently inside the station
        // sensor. collisionavec is empty when nothing is inside, so both flags are then false.
        if (capteur_gare.collisionavec == "Locomotive.035_co")
            train_a_en_gare = true;
        else
            train_a_en_gare = false;
        
        if (capteur_gare.collisionavec == "capteur locomotive colision_co2")
            train_b_en_gare = true;
        else
            train_b_en_gare = false;
        etat_capteur_voie_delestage = capteur_voie_delestage.colision;
        etat_capteur_voie_tout_droit = capteur_voie_tout_droit.colision;
        etat_capteur_locomotive_colision = capteur_locomotive_colision.colision;
        etat_capteur_locomotive2_colision = capteur_locomotive2_colision.colision;

        // Update never clears affichemoi, so the box is reopened and its text rewritten every
        // frame until bouton_clique empties it.
        if (affichemoi != null && affichemoi.Length > 0)
        {
            message.SetActive(true);
            texte_boite_dialogue.text = affichemoi;
            affichageencours = true;
        }
    }

    /// <summary>
    /// Hides the box and empties affichemoi; if other code sets it again, the next Update shows the
    /// box again.
    /// </summary>
    public void bouton_clique()
    {
        message.SetActive(false);
        affichemoi = "";
        affichageencours = false;
    }
}
