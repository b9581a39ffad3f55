/*
 * Carries a spawn marker along one of eight tagged paths and, when SinhQuai runs, replaces it with
 * the enemy prefab that matches the action string read for its ID. Start takes the waypoint list
 * from the object tagged for the path number and looks up the action through CSVReader. Update
 * walks the marker along that list at a fixed speed. SinhQuai instantiates the chosen prefab at
 * the marker's position, gives it the same ID and waypoint list, and registers it in
 * GamePlayManager.arrEnemies. It then destroys the marker.
 */
using System.Collections.Generic;
using UnityEngine;
public class EnemyEffectAppear : MonoBehaviour {
    /// <summary>
    /// Prefabs in the order the action cases index them: 0 for monster_shishigui through 12 for
    /// boss_kulouwang, so every case needs at least 13 entries here.
    /// </summary>
    public GameObject[] enemies;
    /// <summary>
    /// Passed unchanged to each spawned Enemy, which uses it for its own CSVReader lookup in its
    /// Start.
    /// </summary>
    public string ID;
    List<Transform> posMove = new List<Transform>();
    /// <summary>
    /// Waypoint index of the marker; unlike in Enemy it starts at 0, so the marker first heads for
    /// posMove[0].
    /// </summary>
    int i;
    string action;
    public float path;
	void Start () {
        // The float is compared with whole numbers: 1 uses the object tagged Path, 2 to 8 use
        // Path2 to Path8, and any other value leaves posMove as the empty list created above.
        if(path==1)
        {
            posMove = GameObject.FindGameObjectWithTag("Path").GetComponent<Paths>().pathArr;
        }
        else if(path==2)
        {
            posMove = GameObject.FindGameObjectWithTag("Path2").GetComponent<Paths>().pathArr;
        }
        else if (path == 3)
        {
            posMove = GameObject.FindGameObjectWithTag("Path3").GetComponent<Paths>().pathArr;
        }
        else if (path == 4)
        {
            posMove = GameObject.FindGameObjectWithTag("Path4").GetComponent<Paths>().pathArr;
        }
        else if (path == 5)
        {
            posMove = GameObject.FindGameObjectWithTag("Path5").GetComponent<Paths>().pathArr;
        }
        else if (path == 6)
        {
            posMove = GameObject.FindGameObjectWithTag("Path6").GetComponent<Paths>().pathArr;
        }
        else if (path == 7)
        {
            posMove = GameObject.FindGameObjectWithTag("Path7").GetComponent<Paths>().pathArr;
        }
        else if (path == 8)
        {
            posMove = GameObject.FindGameObjectWithTag("Path8").GetComponent<Paths>().pathArr;
        }
       // Read once here, so ID must already be set when Start runs; later changes to ID do not
       // change which prefab spawns.
       action= CSVReader.getMonterAction(ID);
    }
    void SinhQuai()
    {
        // Each case differs only in the prefab index it spawns; an action string that matches no
        // case spawns nothing.
        switch(action)
        {
            case "monster_shishigui":
                GameObject quai1 = (GameObject)Instantiate(enemies[0], transform.position, enemies[0].transform.rotation);
                quai1.GetComponent<Enemy>().ID = ID;
                // Assigns the marker's list itself, so the marker and every enemy spawned from it
                // refer to one shared waypoint list, not copies.
                quai1.GetComponent<Enemy>().posMove = posMove;
                // Registration here is what Enemy later undoes with arrEnemies.Remove when it dies
                // or leaves the path.
                GamePlayManager.arrEnemies.Add(quai1);
                break;
            case "monster_silingfashi":
                GameObject quai2 = (GameObject)Instantiate(enemies[1], transform.position, enemies[1].transform.rotation);
                quai2.GetComponent<Enemy>().ID = ID;
                quai2.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai2);
                break;
            case "monster_toushiche":
                GameObject quai3 = (GameObject)Instantiate(enemies[2], transform.position, enemies[2].transform.rotation);
                quai3.GetComponent<Enemy>().ID = ID;
                quai3.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai3);
                break;
            case "boss_shitouren":
                GameObject quai4 = (GameObject)Instantiate(enemies[3], transform.position, enemies[3].transform.rotation);
                quai4.GetComponent<Enemy>().ID = ID;
                quai4.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai4);
                break;
            case "monster_xiaoshu":
                GameObject quai5 = (GameObject)Instantiate(enemies[4], transform.position, enemies[4].transform.rotation);
                quai5.GetComponent<Enemy>().ID = ID;
                quai5.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai5);
                break;
            case "monster_lang":
                GameObject quai6 = (GameObject)Instantiate(enemies[5], transform.position, enemies[5].transform.rotation);
                quai6.GetComponent<Enemy>().ID = ID;
                quai6.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai6);
                break;
            case "monster_yingshenren":
                GameObject quai7 = (GameObject)Instantiate(enemies[6], transform.position, enemies[6].transform.rotation);
                quai7.GetComponent<Enemy>().ID = ID;
                quai7.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai7);
                break;
            case "monster_yuren":
                GameObject quai8 = (GameObject)Instantiate(enemies[7], transform.position, enemies[7].transform.rotation);
                quai8.GetComponent<Enemy>().ID = ID;
                quai8.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai8);
                break;
            case "boss_xiaonajia":
                GameObject quai9 = (GameObject)Instantiate(enemies[8], transform.position, enemies[8].transform.rotation);
                quai9.GetComponent<Enemy>().ID = ID;
                quai9.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai9);
                break;
            case "boss_roushan":
                GameObject quai10 = (GameObject)Instantiate(enemies[9], transform.position, enemies[9].transform.rotation);
                quai10.GetComponent<Enemy>().ID = ID;
                quai10.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai10);
                break;
            case "boss_heilong":
                GameObject quai11 = (GameObject)Instantiate(enemies[10], transform.position, enemies[10].transform.rotation);
                quai11.GetComponent<Enemy>().ID = ID;
                quai11.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai11);
                break;
            case "boss_lanpang":
                GameObject quai12 = (GameObject)Instantiate(enemies[11], transform.position, enemies[11].transform.rotation);
                quai12.GetComponent<Enemy>().ID = ID;
                quai12.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai12);
                break;
            case "boss_kulouwang":
                GameObject quai13 = (GameObject)Instantiate(enemies[12], transform.position, enemies[12].transform.rotation);
                quai13.GetComponent<Enemy>().ID = ID;
                quai13.GetComponent<Enemy>().posMove = posMove;
                GamePlayManager.arrEnemies.Add(quai13);
                break;

        }
        // Runs after every case, including an unmatched action, so each marker spawns at most
        // once.
        Destroy(gameObject);

    }
    // Update is called once per frame
    void Update () {
        // Same reach test as Enemy: within 0.001 units, advancing only while a later waypoint
        // exists; at the last waypoint the index stays and the marker rests there.
        if (Vector3.Distance(transform.position, posMove[i].position) < 0.001f && i < posMove.Count - 1)
        {
            i++;
            if (posMove[i].position.x - posMove[i - 1].position.x > 10)
            {
                gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
            }
            else if (posMove[i - 1].position.x - posMove[i].position.x > 10)
            {
                gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);

            }
        }
        // Moves at a fixed 100 units per second, whatever the spawned enemy's speed; e.g. at 60
        // frames per second each step covers about 1.67 units.
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, posMove[i].transform.position, Time.deltaTime * 100);
    }
}
