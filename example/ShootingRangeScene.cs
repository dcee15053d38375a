// The shooting range scene, built in code: the range's game mode and spawn, ground, target dummies that revive,
// target objects that drop loot, a horse to ride, and the HUD every play scene has.
using System;
using Photon.Pun;
using UnityEngine;

public static class ShootingRangeScene
{
    public static void Build()
    {
        Hud.Build();
        Prefabs.WireSettings();
        BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.gameObject.layer = 8;
        ground.center = new Vector3(0f, -0.5f, 0f);
        ground.size = new Vector3(400f, 1f, 400f);

        LootDatabase loot = new GameObject("LootDatabase").AddComponent<LootDatabase>();
        loot.loot = Array.ConvertAll(Prefabs.Loot, l => new LootDatabase.Loot { lootObject = l });

        // The game mode places the player at its first child.
        Transform mode = new GameObject("GM_ShootingRange", typeof(GM_ShootingRange)).transform;
        Transform spawn = GameHost.Child(mode, "Spawn").transform;
        spawn.position = new Vector3(0f, 0f, -5f);
        spawn.localEulerAngles = new Vector3(0f, 20f, 0f);

        for (int i = 0; i < 3; i++)
        {
            GameObject dummy = new GameObject("TargetDummy" + i, typeof(PhotonView), typeof(MeshRenderer), typeof(Damagable), typeof(TargetPractice));
            dummy.transform.position = new Vector3(-6f + 6f * i, 0f, 20f);
            BoxCollider box = dummy.AddComponent<BoxCollider>();
            box.center = Vector3.up;
            box.size = new Vector3(0.8f, 2f, 0.5f);
        }

        for (int i = 0; i < 3; i++)
        {
            GameObject target = new GameObject("TargetObject" + i, typeof(PhotonView), typeof(SphereCollider), typeof(Damagable), typeof(DamagableEvent), typeof(TargetObject));
            target.transform.position = new Vector3(-8f + 8f * i, 3f, 35f);
            GameHost.Child(target.transform, "ItemSpot").transform.localPosition = Vector3.down;
            LineRenderer rope = GameHost.Child<LineRenderer>(target.transform, "Rope");
            rope.positionCount = 2;
            rope.SetPosition(0, Vector3.zero);
            rope.SetPosition(1, Vector3.up * 4f);
            rope.gameObject.AddComponent<RopeBounce>();
        }

        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Horse"), new Vector3(10f, 0f, 0f), Quaternion.identity).name = "Horse";
    }
}
