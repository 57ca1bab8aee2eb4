using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlataformSpawner : MonoBehaviour
{
    public GameObject[] Plataforms;
    public GameObject[] PowerUps;
    float waitTime;
    /// <summary>
    /// Static so players can read it to revive on the latest platform. It is never reset, so it
    /// carries across scene loads.
    /// </summary>
    public static Vector2 PlatformPosicion = new Vector2 (0,7);
    int randomPlatform;
    float firstPlatformX;
    Vector2 PowerUpPosicion = new Vector2(0, 8);
    public static float speed = .03f;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Spawner");
    }

    IEnumerator Spawner()
    {  
        while(true)
        {
            //Plataforma Guía
            waitTime = Random.Range(1.5f, 2f);
            yield return new WaitForSeconds(waitTime);
            // The first platform of each wave is placed anywhere in -5.5..5.5.
            PlatformPosicion.x = Random.Range(-5.5f, 5.5f);
            randomPlatform = Random.Range(0, Plataforms.Length);
            Instantiate(Plataforms[randomPlatform], PlatformPosicion, new Quaternion(0, 0, 0, 0));

            firstPlatformX = PlatformPosicion.x;
            randomPlatform = Random.Range(0, Plataforms.Length);
            // The second platform goes on the wider side of the first. E.g. firstPlatformX = -2 gives
            // 7.5 > 3.5, so x is drawn from 3.5..5.5, which keeps the two at least 5.5 apart.
            if(5.5f - firstPlatformX > 5.5f + firstPlatformX){
                PlatformPosicion.x = Random.Range(firstPlatformX+5.5f,5.5f);
            }else{
                PlatformPosicion.x = Random.Range(-5.5f,firstPlatformX-5.5f);
            }
            PowerUpPosicion.x = PlatformPosicion.x;
            Instantiate(Plataforms[randomPlatform], PlatformPosicion, new Quaternion(0, 0, 0, 0));
            // The integer range -20..19 holds 19 positive values, so a power-up appears in 19 of
            // 40 waves, above the second platform at y 8.
            if(Random.Range(-20,20) > 0){
                Instantiate(PowerUps[Mathf.FloorToInt(Random.Range(0,PowerUps.Length))], PowerUpPosicion, new Quaternion(0, 0, 0, 0));
            }
        }
    }
}
