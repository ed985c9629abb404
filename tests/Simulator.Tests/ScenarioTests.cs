using UnityEngine;
using UnityEngine.UI;
using Xunit;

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
        car.Torque = 100;
        car.front_left = wheel(rover); car.front_right = wheel(rover);
        car.middle_left = wheel(rover); car.middle_right = wheel(rover);
        car.back_left = wheel(rover); car.back_right = wheel(rover);
        car.FL = car.front_left.transform; car.FR = car.front_right.transform;
        car.ML = car.middle_left.transform; car.MR = car.middle_right.transform;
        car.BL = car.back_left.transform; car.BR = car.back_right.transform;
        GameObject g = new GameObject("gateway");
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
        gateway.Checkpoint0.transform.position = new Vector3(3, 10, 4);
        EngineLoop.step();
        mars2gateway.affichemoi = "Bonjour";
        EngineLoop.step();
        Assert.True(gateway.message.activeSelf);
        Assert.Equal("Bonjour", gateway.texte_boite_dialogue.text);
        Assert.Equal(5f, mars2gateway.distance_next_checkpoint, 3);
    }
}
