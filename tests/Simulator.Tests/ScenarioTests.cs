/*
 * The tests check the scenario gateways, which link a student program to a mission scene through
 * static fields. Each test builds only the objects its gateway reads, wires them while the gateway
 * or its root object is inactive, and activates it last. That way the components start with every
 * reference set. A test then writes the gateway's static commands as a program would, steps the
 * engine with EngineLoop.step, and reads the statics the gateway publishes, together with the
 * state of wheels, texts, particles, joints and path followers. The constructor of each class
 * resets the engine loop, and every test builds its own scene.
 */
using PathCreation.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Rover scenario with mars2gateway: the constructor wires a six-wheel mars2CarCrontrol to a
/// gateway whose object stays inactive until every field is set.
/// </summary>
public class ScenarioTests
{
    mars2gateway gateway;
    mars2CarCrontrol car;

    public ScenarioTests()
    {
        EngineLoop.reset();
        // the scenario scene: a rover with six wheels and the gateway that drives it
        GameObject rover = new GameObject("rover", typeof(Rigidbody));
        car = rover.AddComponent<mars2CarCrontrol>();
        // Each wheel's visual transform is the collider's own transform, so the wheels need no
        // separate meshes.
        car.Torque = 100;
        car.front_left = wheel(rover); car.front_right = wheel(rover);
        car.middle_left = wheel(rover); car.middle_right = wheel(rover);
        car.back_left = wheel(rover); car.back_right = wheel(rover);
        car.FL = car.front_left.transform; car.FR = car.front_right.transform;
        car.ML = car.middle_left.transform; car.MR = car.middle_right.transform;
        car.BL = car.back_left.transform; car.BR = car.back_right.transform;
        GameObject g = new GameObject("gateway");
        // Components added to an inactive object don't start yet, so the gateway first runs with
        // all its references in place.
        g.SetActive(false);
        gateway = g.AddComponent<mars2gateway>();
        gateway.CarC = car;
        gateway.Rover = rover;
        gateway.message = new GameObject("message");
        gateway.texte_boite_dialogue = new GameObject("dialog").AddComponent<Text>();
        gateway.Texte_title = new GameObject("title").AddComponent<Text>();
        gateway.Texte_distance_next_checkpoint = new GameObject("distance").AddComponent<Text>();
        gateway.Texte_angle_next_checkpoint = new GameObject("angle").AddComponent<Text>();
        gateway.Checkpoint0 = new GameObject("c0"); gateway.Checkpoint1 = new GameObject("c1");
        gateway.Checkpoint2 = new GameObject("c2"); gateway.Checkpoint3 = new GameObject("c3");
        g.SetActive(true);
    }

    /// <summary>
    /// Each wheel is parented under the rover, which holds the Rigidbody.
    /// </summary>
    static WheelCollider wheel(GameObject rover)
    {
        GameObject w = new GameObject("wheel", typeof(WheelCollider));
        w.transform.SetParent(rover.transform);
        return w.GetComponent<WheelCollider>();
    }

    [Fact]
    public void the_power_command_drives_the_rover_wheels()
    {
        EngineLoop.step();
        // Power is given in percent: 50 becomes Rover_Power 0.5.
        mars2gateway.act_Power_Rover = 50;
        // the brakes, set while the power was 0, are released one fixed step before the motors run
        for (int i = 0; i < 5; i++) EngineLoop.step();
        Assert.Equal(0.5f, car.Rover_Power);
        Assert.True(car.back_left.motorTorque > 0);
    }

    [Fact]
    public void commands_are_clamped_to_their_range()
    {
        EngineLoop.step();
        // 250 is held to 100 percent, giving Rover_Power 1, and direction -3 to -1. The clamped
        // value is also written back into the static command.
        mars2gateway.act_Power_Rover = 250;
        mars2gateway.act_Direction_Rover = -3;
        EngineLoop.step();
        Assert.Equal(1f, car.Rover_Power);
        Assert.Equal(-1f, car.Rover_Direction);
        Assert.Equal(-1f, mars2gateway.act_Direction_Rover);
    }

    [Fact]
    public void a_message_opens_the_dialog_and_the_distance_is_measured_flat()
    {
        // The rover sits at the origin, so the checkpoint is 3 and 4 away across the ground but 10
        // up: the flat distance is 5, not the square root of 125.
        gateway.Checkpoint0.transform.position = new Vector3(3, 10, 4);
        EngineLoop.step();
        // Setting affichemoi is how a program shows a message: the next step activates the message
        // object and copies the text into the dialog.
        mars2gateway.affichemoi = "Bonjour";
        EngineLoop.step();
        Assert.True(gateway.message.activeSelf);
        Assert.Equal("Bonjour", gateway.texte_boite_dialogue.text);
        Assert.Equal(5f, mars2gateway.distance_next_checkpoint, 3);
    }
}

// The other scenarios' gateways, each in its scene as a program drives it through its statics.
public class ScenarioGatewayTests
{
    public ScenarioGatewayTests()
    {
        // Only the engine loop is reset; each test builds the one scenario it uses.
        EngineLoop.reset();
    }

    /// <summary>
    /// Creates a named object, parenting it when one is given, and returns its T. A component the
    /// object already has is reused, which is how the Transform every object has can be asked for.
    /// </summary>
    static T make<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject o = new GameObject(name);
        if (parent) o.transform.SetParent(parent.transform);
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }

    // ---------------------------------------------------------------- sky-crane landing
    marsgateway mars;
    /// <summary>
    /// Set by skycrane() and read by its tests.
    /// </summary>
    Engine engine;
    FuelSystem fuel;
    CarCrontrol car;

    /// <summary>
    /// Builds the landing scene under an inactive root. The crane sits at height 20 with engine,
    /// fuel, destruction and eight flames, and the rover hangs 5 below it by a FixedJoint. The
    /// gateway gets all of these, and the root is activated last.
    /// </summary>
    void skycrane()
    {
        GameObject scene = new GameObject("scene");
        scene.SetActive(false);
        GameObject crane = make<Rigidbody>("skycrane", scene).gameObject;
        crane.transform.position = new Vector3(0, 20, 0);
        engine = crane.AddComponent<Engine>();
        fuel = crane.AddComponent<FuelSystem>();
        Destruction boom = crane.AddComponent<Destruction>();
        engine.fuelSystem = fuel;
        engine.Speed = make<Text>("speed", scene);
        engine.Text_Altitude = make<Text>("altitude", scene);
        engine.m_Flame = new ParticleSystem[8];
        for (int i = 0; i < 8; i++) engine.m_Flame[i] = make<ParticleSystem>("flame", crane);
        fuel.Engine = engine;
        // Full tank of 100 with consumption 10: after one tick the burn test expects 90.
        fuel.currentFuel = 100;
        fuel.consommmation = 10;
        fuel.fuelDisplay = make<Text>("fuel", scene);
        fuel.fuelConso = make<Slider>("gauge", scene);
        boom.explode = make<ParticleSystem>("boom", crane);
        boom.object_to_destroy = make<MeshRenderer>("body", crane).gameObject;

        GameObject rover = make<Rigidbody>("rover", scene).gameObject;
        rover.transform.position = new Vector3(0, 15, 0);
        rover.AddComponent<FixedJoint>().connectedBody = crane.GetComponent<Rigidbody>();
        car = rover.AddComponent<CarCrontrol>();
        MeshSuspension suspension = rover.AddComponent<MeshSuspension>();
        WheelCollider[] w = new WheelCollider[6];
        for (int i = 0; i < 6; i++)
        {
            w[i] = make<WheelCollider>("wheel", rover);
            // The wheels are spread along x, so each collider has its own position for the
            // mesh-following check.
            w[i].transform.localPosition = new Vector3(i, 0, 0);
            suspension.wheelColliders[i] = w[i];
            suspension.wheelMeshes[i] = make<MeshRenderer>("mesh", scene).gameObject;
        }
        car.front_left = w[0]; car.front_right = w[1]; car.middle_left = w[2]; car.middle_right = w[3]; car.back_left = w[4]; car.back_right = w[5];
        car.FL = suspension.wheelMeshes[0].transform; car.FR = suspension.wheelMeshes[1].transform;
        car.ML = suspension.wheelMeshes[2].transform; car.MR = suspension.wheelMeshes[3].transform;
        car.BL = suspension.wheelMeshes[4].transform; car.BR = suspension.wheelMeshes[5].transform;
        car.TxtSpeed = make<Text>("roverspeed", scene);
        car.Line = make<Line>("cable", scene);
        car.explosion = make<ParticleSystem>("roverboom", rover);
        car.Skycrane_Explosion = boom;
        car.Rover_to_explode = make<MeshRenderer>("roverbody", rover).gameObject;
        // The soft landing test arrives at -1 m/s and the hard one at -5 m/s, both at height 0.2,
        // on either side of MaxSpeed_landing.
        car.Marge_landing = 0.5f;
        car.MaxSpeed_landing = -2f;

        mars = make<marsgateway>("gateway", scene);
        mars.texte_boite_dialogue = make<Text>("dialog", scene);
        mars.message = new GameObject("message");
        mars.message.transform.SetParent(scene.transform);
        mars.CarC = car;
        mars.Engine = engine;
        mars.FuelSystem = fuel;
        mars.SC_destroyed = boom;
        scene.SetActive(true);
    }

    [Fact]
    public void the_sky_crane_burns_fuel_and_sets_the_rover_down_once_released()
    {
        skycrane();
        EngineLoop.step();
        EngineLoop.step();
        Assert.Equal(RigidbodyConstraints.FreezeAll, engine.GetComponent<Rigidbody>().constraints);
        // Until Start_sim is set, two steps leave the crane fully frozen; act_Power 150 is above
        // the range the engine accepts.
        marsgateway.Start_sim = true;
        marsgateway.act_Power = 150;
        // Seventy steps cover one fuel tick. Over them the altitude still reads 20 and the speed
        // 0.00.
        for (int i = 0; i < 70; i++) EngineLoop.step();

        // Only the FreezePositionY bit is checked, so the crane may keep other constraints once
        // the simulation starts.
        Assert.Equal(RigidbodyConstraints.None, engine.GetComponent<Rigidbody>().constraints & RigidbodyConstraints.FreezePositionY);
        // the power is held at 100 and a tick of a second burns 100 % of the consumption
        Assert.True(engine.m_Flame[0].isPlaying);
        Assert.Equal(1f, engine.m_Flame[0].transform.localScale.x);
        Assert.Equal(90f, marsgateway.etat_capteur_Fuel);
        Assert.Equal(20f, marsgateway.etat_capteur_Altitude);
        Assert.Equal("Vitesse : 0.00 m/s", engine.Speed.text);

        // Releasing the cable takes two steps to remove the FixedJoint and set Released.
        marsgateway.act_Release_Cable = true;
        EngineLoop.step();
        EngineLoop.step();
        Assert.Null(car.GetComponent<FixedJoint>());
        Assert.True(car.Released);
        // a soft touchdown: the rover stays whole
        car.transform.position = new Vector3(0, 0.2f, 0);
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, -1, 0);
        EngineLoop.step();
        Assert.False(marsgateway.rover_destroyed);
        // The rover's altitude sensor reads its own height, 0.2, and the suspension puts mesh BR
        // at the position of its collider.
        Assert.Equal(0.2f, marsgateway.etat_capteur_Altitude_Rover, 3);
        Assert.Equal(car.back_right.transform.position, car.BR.position);
    }

    [Fact]
    public void a_hard_landing_still_hooked_blows_up_the_rover_and_the_crane()
    {
        skycrane();
        EngineLoop.step();
        // The cable is never released here, so the rover is still hooked to the crane when it
        // lands at -5 m/s.
        car.transform.position = new Vector3(0, 0.2f, 0);
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, -5, 0);
        EngineLoop.step();
        EngineLoop.step();
        Assert.True(marsgateway.rover_destroyed);
        Assert.True(marsgateway.skycrane_destroyed);
        Assert.False(car.Rover_to_explode.activeSelf);
        Assert.True(car.explosion.isPlaying);
    }

    [Fact]
    public void the_crane_explodes_once_against_the_sky_and_stops_burning_when_empty()
    {
        skycrane();
        EngineLoop.step();
        Destruction boom = mars.SC_destroyed;
        // Builds a Collision whose collider has the given tag, setting the collider property by
        // reflection.
        Collision hit(string tag)
        {
            GameObject o = new GameObject(tag, typeof(BoxCollider)) { tag = tag };
            Collision c = new Collision();
            typeof(Collision).GetProperty("collider").SetValue(c, o.GetComponent<Collider>());
            return c;
        }
        // An untagged hit leaves the crane whole; only a hit tagged "sky" destroys it and hides
        // object_to_destroy.
        boom.SendMessage("OnCollisionEnter", hit("Untagged"));
        Assert.False(boom.destroyed);
        boom.SendMessage("OnCollisionEnter", hit("sky"));
        Assert.True(boom.destroyed);
        Assert.False(boom.object_to_destroy.activeSelf);

        marsgateway.Start_sim = true;
        marsgateway.act_Power = 50;
        // With an empty tank the flames stop even at power 50. The language is "en" during the
        // steps so the fuel text reads "Fuel", then it is set back to "fr".
        fuel.currentFuel = 0;
        marsgateway.language = "en";
        EngineLoop.step();
        EngineLoop.step();
        marsgateway.language = "fr";
        Assert.False(engine.m_Flame[0].isPlaying);
        Assert.Equal("Fuel", fuel.fuelDisplay.text);
    }

    [Fact]
    public void the_rover_gateway_gives_its_message_and_the_next_checkpoint()
    {
        // The gateway is made inactive before its car and checkpoints are set. The six wheel
        // colliders and six transforms are filled by reflection from their field names.
        mars3gateway g = make<mars3gateway>("gateway");
        g.gameObject.SetActive(false);
        g.CarC = make<mars2CarCrontrol>("carc");
        g.CarC.gameObject.AddComponent<Rigidbody>();
        foreach (string w in new[] { "front_left", "front_right", "middle_left", "middle_right", "back_left", "back_right" })
            typeof(mars2CarCrontrol).GetField(w).SetValue(g.CarC, make<WheelCollider>(w, g.CarC.gameObject));
        foreach (string w in new[] { "FL", "FR", "ML", "MR", "BL", "BR" })
            typeof(mars2CarCrontrol).GetField(w).SetValue(g.CarC, make<Transform>(w, g.CarC.gameObject));
        g.Rover = new GameObject("rover");
        g.message = new GameObject("message");
        g.texte_boite_dialogue = make<Text>("dialog");
        g.Texte_title = make<Text>("title");
        g.Texte_distance_next_checkpoint = make<Text>("distance");
        g.Texte_angle_next_checkpoint = make<Text>("angle");
        g.Checkpoint0 = new GameObject("c0"); g.Checkpoint1 = new GameObject("c1");
        g.Checkpoint2 = new GameObject("c2"); g.Checkpoint3 = new GameObject("c3");
        // With the rover at the origin facing +z, (-4, 7, 4) lies 4 and 4 away on the ground: the
        // distance is the square root of 32 and the angle -45 degrees, with the height 7 ignored.
        g.Checkpoint2.transform.position = new Vector3(-4, 7, 4);
        g.gameObject.SetActive(true);
        EngineLoop.step();

        // numCheckpoint 2 selects Checkpoint2, and power -300 is held to -1.
        mars3gateway.numCheckpoint = 2;
        mars3gateway.act_Power_Rover = -300;
        mars3gateway.affichemoi = "Go";
        EngineLoop.step();
        Assert.Equal(-1f, g.CarC.Rover_Power);
        Assert.True(g.message.activeSelf);
        // the checkpoint lies 45 degrees to the left of the rover's heading, on the ground plane
        Assert.Equal(Mathf.Sqrt(32), mars3gateway.distance_next_checkpoint, 3);
        Assert.Equal(-45f, mars3gateway.angle_next_checkpoint, 3);
        Assert.Equal("Angle : -45.00 °", g.Texte_angle_next_checkpoint.text);
        // Pressing the dialog button hides the message on the next step and clears
        // affichageencours.
        g.bouton_clique();
        EngineLoop.step();
        Assert.False(g.message.activeSelf);
        Assert.False(mars3gateway.affichageencours);
    }

    // ---------------------------------------------------------------- rocket launch
    rocket1gateway rocket()
    {
        // Short time_countdown and time_reacteurs values let the whole countdown finish within the
        // forty-odd steps of the countdown test.
        rocket1gateway r = make<rocket1gateway>("gateway");
        r.gameObject.SetActive(false);
        r.message = new GameObject("message");
        r.texte_boite_dialogue = make<Text>("dialog");
        r.passerelles = new GameObject("gantry");
        r.Fusee = make<Rigidbody>("rocket").gameObject;
        r.reactor_light = make<Light>("light");
        r.reacteur = make<ParticleSystem>("engine");
        r.Fumee_sol = make<ParticleSystem>("smoke");
        r.Explosion = make<ParticleSystem>("explosion");
        r.audio_countdown = make<AudioSource>("countdown");
        r.audio_explosion = make<AudioSource>("bang");
        r.Countdown_txt = make<Text>("count");
        r.Countdown_obj = r.Countdown_txt.gameObject;
        r.Camera_Support = new GameObject("camera");
        r.Camera_target = r.Fusee.transform;
        r.time_countdown = 0.5f;
        r.time_reacteurs = 0.25f;
        r.gameObject.SetActive(true);
        return r;
    }

    [Fact]
    public void the_countdown_lights_the_engines_then_opens_the_gantry()
    {
        rocket1gateway r = rocket();
        EngineLoop.step();
        rocket1gateway.start_sim = true;
        // One step after start_sim the countdown shows and its sound plays. After twenty more the
        // engines and ground smoke are on but time isn't up, and after another twenty the gantry
        // opens.
        EngineLoop.step();
        Assert.True(r.Countdown_obj.activeSelf);
        Assert.True(r.audio_countdown.isPlaying);
        for (int i = 0; i < 20; i++) EngineLoop.step();
        Assert.True(r.reacteur.isPlaying);
        Assert.True(r.Fumee_sol.isPlaying);
        Assert.False(rocket1gateway.timeup);
        for (int i = 0; i < 20; i++) EngineLoop.step();
        Assert.True(rocket1gateway.timeup);
        Assert.False(r.Countdown_obj.activeSelf);
        Assert.NotEqual(Quaternion.identity, r.passerelles.transform.rotation);
    }

    [Fact]
    public void a_failure_hides_the_rocket_and_explodes_once()
    {
        rocket1gateway r = rocket();
        EngineLoop.step();
        rocket1gateway.start_sim = true;
        rocket1gateway.fail = true;
        EngineLoop.step();
        Assert.False(r.Fusee.activeSelf);
        Assert.True(r.Explosion.isPlaying);
        Assert.False(r.reactor_light.enabled);
        // The explosion is stopped by hand, so the next step shows both that the timer no longer
        // moves and that the explosion isn't started again.
        float left = r.time_elapsed;
        r.Explosion.Stop();
        EngineLoop.step();
        // the timer is frozen and the explosion is not played again
        Assert.Equal(left, r.time_elapsed);
        Assert.False(r.Explosion.isPlaying);
    }

    // ---------------------------------------------------------------- trains and points
    mgateway trains(out PathFollower[] a, out PathFollower[] b)
    {
        // Builds the points scenario: two locomotive animators, four point markers, five sensors
        // and two trains, each carriage carrying two PathFollowers.
        mgateway m = make<mgateway>("gateway");
        m.gameObject.SetActive(false);
        m.alocomotive = make<Animator>("loco a");
        m.blocomotive = make<Animator>("loco b");
        m.message = new GameObject("message");
        m.texte_boite_dialogue = make<Text>("dialog");
        m.fd1 = new GameObject("fd1"); m.fa1 = new GameObject("fa1");
        m.fd2 = new GameObject("fd2"); m.fa2 = new GameObject("fa2");
        m.capteur_gare = make<capteur>("gare");
        m.capteur_voie_delestage = make<capteur>("delestage");
        m.capteur_voie_tout_droit = make<capteur>("droit");
        m.capteur_locomotive_colision = make<capteur>("colision");
        m.capteur_locomotive2_colision = make<capteur>("colision2");
        foreach (capteur c in new[] { m.capteur_gare, m.capteur_voie_delestage, m.capteur_voie_tout_droit, m.capteur_locomotive_colision, m.capteur_locomotive2_colision })
        {
            c.capteur_vrai = new GameObject("on");
            c.capteur_faux = new GameObject("off");
            // With nothing to test, the sensors change only through the trigger events a test
            // sends them.
            c.objet_a_tester = new GameObject[0];
        }
        // each carriage follows one of two routes, the diverging one first
        GameObject carriage(string n) { GameObject o = new GameObject(n); o.AddComponent<PathFollower>(); o.AddComponent<PathFollower>(); return o; }
        m.train_a = new[] { carriage("Locomotive.035_co"), carriage("a2") };
        m.train_b = new[] { carriage("b1") };
        m.gameObject.SetActive(true);
        // a and b are the followers of each train's first carriage: [0] is the diverging route and
        // [1] the straight one.
        a = m.train_a[0].GetComponents<PathFollower>();
        b = m.train_b[0].GetComponents<PathFollower>();
        return m;
    }

    [Fact]
    public void a_train_runs_on_the_route_its_points_set()
    {
        mgateway m = trains(out PathFollower[] a, out PathFollower[] b);
        EngineLoop.step();
        mgateway.marche_train_a = true;
        mgateway.aiguillage1_tout_droit = true;
        // With train a running and points 1 straight, sixty steps run the straight follower and
        // leave the diverging one disabled.
        for (int i = 0; i < 60; i++) EngineLoop.step();

        Assert.True(m.fd1.activeSelf);
        Assert.False(m.fa1.activeSelf);
        Assert.True(a[1].enabled);
        Assert.False(a[0].enabled);
        Assert.True(m.alocomotive.enabled);
        // At speed 5, sixty steps carry the train more than 4 along; train b was never started and
        // stays at speed 0.
        Assert.Equal(5f, a[1].speed);
        // the inactive route keeps the distance travelled on the active one
        Assert.True(a[1].distanceTravelled > 4f);
        Assert.InRange(a[1].distanceTravelled - a[0].distanceTravelled, 0f, 0.1f);
        Assert.Equal(0f, b[0].speed);

        // Stopping train a sets the follower's speed to 0 and disables the locomotive's animator
        // on the next step.
        mgateway.marche_train_a = false;
        EngineLoop.step();
        Assert.Equal(0f, a[0].speed);
        Assert.False(m.alocomotive.enabled);
    }

    [Fact]
    public void switching_points_under_a_train_derails_it()
    {
        mgateway m = trains(out PathFollower[] a, out PathFollower[] b);
        EngineLoop.step();
        // At distance 30, setting points 1 straight leaves train a on the rails. At 60, turning
        // them to diverging derails it, and train b at 140 is derailed when points 2 change.
        a[0].distanceTravelled = 30;
        mgateway.aiguillage1_tout_droit = true;
        EngineLoop.step();
        Assert.False(mgateway.etat_deraillement_train_a);
        a[0].distanceTravelled = 60;
        mgateway.aiguillage1_tout_droit = false;
        b[0].distanceTravelled = 140;
        mgateway.aiguillage2_tout_droit = true;
        EngineLoop.step();
        Assert.True(mgateway.etat_deraillement_train_a);
        Assert.True(mgateway.etat_deraillement_train_b);
    }

    [Fact]
    public void the_station_sensor_tells_which_train_is_in()
    {
        mgateway m = trains(out PathFollower[] a, out PathFollower[] b);
        EngineLoop.step();
        // The trigger is sent by hand with a collider on train a's first carriage. On the next
        // step the station sensor is on, train a is reported in the station and train b is not.
        m.capteur_gare.SendMessage("OnTriggerEnter", m.train_a[0].AddComponent<BoxCollider>());
        mgateway.affichemoi = "Gare";
        EngineLoop.step();
        Assert.True(mgateway.etat_capteur_gare);
        Assert.True(mgateway.train_a_en_gare);
        Assert.False(mgateway.train_b_en_gare);
        Assert.True(m.message.activeSelf);
        Assert.Equal("Gare", m.texte_boite_dialogue.text);
    }
}

