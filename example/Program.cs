// The example: does the host's part for one small scene, playing it as a player would, and ends with
// Application.Quit, which saves. A second run loads that save.
using System;
using UnityEngine;

ExampleScene scene = new ExampleScene(true);
Engine.Run(0.5f);

Console.WriteLine("> The player walks right, up to the wall.");
scene.player.transform.position = new Vector3(2, 0, 0);
Press("Right", 0.5f);
Console.WriteLine("> The player grabs the wall.");
Press("Grab", 0.2f);
Console.WriteLine("> The player jumps.");
Press("Jump", 0.02f);

Console.WriteLine("> The player lands by the teller and talks.");
scene.player.transform.position = new Vector3(10, 0, 0);
scene.cam.SetTarget(new Vector3(10, 0, -10), false, false);
Engine.Run(0.5f);
Press("Interact", 0.02f);
while (scene.canvas.activeSelf)
{
    Engine.Step();
    if (scene.hint.gameObject.activeSelf)
    {
        Console.WriteLine("Teller: " + scene.text.text);
        Press("Submit", 0.02f);
    }
}

Application.Quit();
Console.WriteLine("> Saved in " + Application.persistentDataPath);

static void Press(string button, float seconds)
{
    Input.Press(button);
    Engine.Run(seconds);
    Input.Release(button);
    Engine.Step();
}
