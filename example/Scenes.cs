// The two scenes of the game, built in code from the scripts, as the scene files would hold them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class Game
{
    // Where the game starts, then where TaskManager puts the player for saves 1 to 5; each task's
    // things stand a few units ahead of its place.
    static readonly Vector3[] TaskPlaces =
        { new(0, 2.2f, 20), new(11.699f, 2.2f, -6), new(16, 2.2f, -2), new(18, -4, -10), new(8, 2.2f, -2), new(5, -4, -16) };

    /// <summary>
    /// The patroller starts on the first point, and door 2 stands on the last.
    /// </summary>
    static readonly Vector3[] PatrolPoints =
        { new(40, 2.2f, 40), new(44, 2.2f, 40), new(44, 2.2f, 44), new(40, 2.2f, 44), new(36, 2.2f, 44) };

    static void BuildMenu()
    {
        Wire(Make("MainMenu", default, typeof(AudioSource)).AddComponent<MainMenu>());
        // By now Wire has made exitPanel from MainMenu's fields; Find throws for a name that no
        // object has.
        Find("exitPanel").SetActive(false);
        Wire(new GameObject("RateUs").AddComponent<RateUs>());
    }

    static void BuildGame()
    {
        var managers = Make("Managers", default, typeof(AudioSource));
        // Both rigs start at the first place and are tagged Player, so Move and Note treat them as
        // the player.
        var rigs = new[] { "normal_Player", "VR_Player" }.Select(name => Thing(name, "Player", TaskPlaces[0], typeof(AudioSource))).ToArray();
        Make("fadeImage_VR", default, typeof(Image), typeof(Animator));
        Make("fadeImage_Normal", default, typeof(Image), typeof(Animator));
        var tasks = managers.AddComponent<TaskManager>();
        // Set before Wire, which fills only empty fields, so the rigs are kept.
        tasks.Player1 = rigs[0].transform;
        tasks.Player2 = rigs[1].transform;
        Wire(tasks);
        Wire(managers.AddComponent<PauseManager>());
        Wire(managers.AddComponent<Mode_Switch>());

        Thing("Photo", "Photo", Near(0, 0));
        // The door that shuts stands where the patrol ends; it starts first, so that the task-1 door
        // is the one that PhotoPicked reaches.
        Door(2, PatrolPoints[4], true);
        Door(1, Near(0, 4), false);
        Make("soundZone", Near(0, 0, -4), typeof(BoxCollider), typeof(AudioSource), typeof(Sound_Trigger));
        Make("room", Near(1, 0), typeof(BoxCollider), typeof(TrigStay));
        Thing("TV", "TV", Near(2, 0));
        Make("TVglow", Near(2, 0), typeof(MeshRenderer), typeof(AudioSource));
        Thing("remote", "remote", Near(2, 4), typeof(MeshRenderer));
        // photo5 fills no slot but counts as a piece.
        var pieceNames = new[] { "photo1", "photo2", "photo3", "photo4", "photo6", "photo5" };
        // Offsets of 4 * i - 8 spread the pieces along x, so photo1 stands at (10, -4, -6).
        for (int i = 0; i < pieceNames.Length; i++) Thing(pieceNames[i], "PaperPiece", Near(3, 4 * i - 8));
        var slots = Enumerable.Range(0, 5).Select(i => new GameObject("piece" + i)).ToArray();
        Thing("TelePhone1", "Untagged", Near(4, -4), typeof(AudioSource)).GetComponent<AudioSource>().Play();
        var phone2 = Thing("TelePhone2", "Untagged", Near(4, 4), typeof(AudioSource));
        Make("Task5doneTrig", Near(4, 0, -4), typeof(BoxCollider), typeof(Task5Done));
        Thing("EvilPhoto", "EvilPhoto", Near(5, -4));
        Thing("mirror", "mirror", Near(5, 4));
        // Each rig gets its own RayObject. All of them share one slot array and the second phone,
        // which are set before Wire so those fields stay.
        foreach (var rig in rigs)
        {
            var ray = rig.AddComponent<RayObject>();
            ray.pieces = slots;
            ray.Telephone2 = phone2;
            Wire(ray);
        }
        // Its box lets the patroller overlap door 2's trigger when it reaches the last point.
        var patrol = Make("patroller", PatrolPoints[0], typeof(BoxCollider)).AddComponent<Patrol>();
        patrol.patrolPoints = PatrolPoints.Select((place, i) => Make("point" + i, place).transform).ToArray();
        patrol.moveSpeed = 2;
        patrol.damping = 4;

        // Hidden only after every script is wired, since several of these names exist only once
        // Wire has made them from fields.
        foreach (var name in new[] { "TVglow", "remote", "childEvilShadow", "evilStanding", "dummyTrigger1", "Task5doneTrig",
                     "door6", "door7", "crack", "VRend", "theEnd" }.Concat(slots.Select(slot => slot.name)))
            Find(name).SetActive(false);
    }

    /// <summary>
    /// For example, Near(2, 4) is (16, 2.2, -2) plus (4, 0, 4), that is (20, 2.2, 2).
    /// </summary>
    static Vector3 Near(int save, float x, float z = 4) => TaskPlaces[save] + new Vector3(x, 0, z);

    static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    static GameObject Make(string name, Vector3 place, params Type[] parts)
    {
        var o = new GameObject(name);
        o.transform.position = place;
        foreach (var part in parts) o.AddComponent(part);
        return o;
    }

    // Something to look at or walk into: a tagged box.
    static GameObject Thing(string name, string tag, Vector3 place, params Type[] parts)
    {
        // The box goes first, so it is the object's collider for rays and triggers.
        var o = Make(name, place, parts.Prepend(typeof(BoxCollider)).ToArray());
        o.tag = tag;
        return o;
    }

    static void Door(int number, Vector3 place, bool open)
    {
        var trigger = Make("doorTrigger" + number, place, typeof(BoxCollider), typeof(AudioSource)).AddComponent<Trigger_1>();
        trigger.door = Make("door" + number, place, typeof(Animator)).GetComponent<Animator>();
        trigger.Opn = open;
        Wire(trigger);
    }

    // Fills each empty field with the object of the field's name, made when there is none.
    static void Wire(MonoBehaviour script)
    {
        foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var type = field.FieldType;
            // Skips fields already set, so values given before Wire stay, and skips fields that
            // hold no engine object, such as numbers and flags.
            if (field.GetValue(script) != null || !typeof(UnityEngine.Object).IsAssignableFrom(type)) continue;
            if (type == typeof(AudioClip))
            {
                // A clip is named after its field, so a sound line shows that name, as in sound
                // PaperPick.
                field.SetValue(script, new AudioClip { name = field.Name });
                continue;
            }
            // An existing object of the field's name is reused, so scripts that name the same
            // field share one object.
            var o = Engine.Objects.FirstOrDefault(g => g.name == field.Name) ?? new GameObject(field.Name);
            // A GameObject field takes the object itself. Any other type takes the object's first
            // component of that type, and a new one is added only when there is none.
            field.SetValue(script, type == typeof(GameObject) ? o : o.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType) ?? o.AddComponent(type));
        }
    }
}
