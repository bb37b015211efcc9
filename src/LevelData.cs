/*
 * Drives a donut-dropping level from an XML resource. LoadLevel parses the file and counts stages
 * and steps, and StartLevel or ResumeLevel launch the RunStep coroutine. Each step reads a
 * comma-separated drop row, spawns one prefab per column and waits runSpeed seconds. When a
 * stage's steps run out, NextStage moves on and changes music, shop art, particle rates and
 * overlay alpha, and after the last stage GameComplete stops the level. LoadLevel must run before
 * the coroutine starts, and StartLevel before any drop, because it caches the MainDonutGet
 * component that spawning and fading use.
 */
using UnityEngine;
using System.Collections;

public class LevelData : MonoBehaviour
{
    private MainDonutGet mainScript;

    /// <summary>
    /// Seconds waited between steps; starts at the superSlow delay of 3 seconds and is replaced by
    /// a step's speed tag.
    /// </summary>
    public float runSpeed = superSlow;

    public TextAsset LevelXMLFile;
    public XMLNode LevelXML;
    /// <summary>
    /// 1-based stage number; XML paths index stages with currentStage - 1, so stage 1 reads stage
    /// node 0.
    /// </summary>
    public int currentStage = 1;
    public int currentStep = 0;
    /// <summary>
    /// Cycles 0, 1, 2, 0 as steps advance and shifts every drop right by 0.1 per count, so
    /// consecutive rows are staggered; it is not reset between stages.
    /// </summary>
    private int currentStepOffset = 0;
    private int currentStepOffsetMax = 3;

    private int currentStageLength = 0;
    private int currentStepLength = 0;

    /// <summary>
    /// Delay values in seconds, so a smaller number means faster steps.
    /// </summary>
    public static float superSlow = 3.0f; //super slow
    public static float slow = 1.5f ; //slow
    public static float medium = 1.0f ; //medium
    public static float fast = 0.5f ; //fast
    public static float superFast = 0.25f; //super fast
    public static float DROP_HEIGHT = 10.0f;
    public static float DROP_DEPTH = -1.1f;
    
    
    private int startRunTime = 0;

    private bool levelRunning = false;
    private bool gameIsComplete = false;

    public string[] currentDrop;

    /// <summary>
    /// Emission rates indexed by currentStage - 1: stage 1 uses 5 fire and 2 smoke, stage 3 uses 12
    /// and 5.
    /// </summary>
    private System.Collections.Generic.List<float> particleSettingsRateFire = new System.Collections.Generic.List<float>( new float[] { 5.0f, 7.0f, 12.0f });
    private System.Collections.Generic.List<float> particleSettingsRateSmoke = new System.Collections.Generic.List<float>( new float[] { 2.0f, 3.0f, 5.0f });

    public void StartLevel()
    {
        levelRunning = true;
        gameIsComplete = false;
        
        mainScript = gameObject.GetComponent<MainDonutGet>();
        
        mainScript.GetParticleFire().emissionRate = particleSettingsRateFire[0];
        mainScript.GetParticleSmoke().emissionRate = particleSettingsRateSmoke[0];
        
        
        StartCoroutine(RunStep());
    }

    public void StopLevel()
    {
        levelRunning = false;
        StopAllCoroutines();
    }

    public void ResumeLevel()
    {
        levelRunning = true;
        // Continues from currentStep, which RunStep already advanced past the last dropped row, so
        // no row is dropped twice.
        StartCoroutine(RunStep());
    }

    public void RestartLevel()
    {

    }

    public void LoadLevel()
    {
        LevelXMLFile = Resources.Load("LevelData", typeof(TextAsset)) as TextAsset;
        
        XMLParser parser = new XMLParser();
        LevelXML = parser.Parse(LevelXMLFile.text);

        // Counts stage nodes and the step nodes of the current stage; RunStep compares currentStep
        // against currentStepLength to detect a finished stage.
        currentStageLength = LevelXML.GetNodeList("data>0>stage").Count;
        string tmpStage = (currentStage - 1).ToString();
        currentStepLength = LevelXML.GetNodeList("data>0>stage>" + tmpStage + ">d").Count;
    }

    public IEnumerator RunStep()
    {
        while(levelRunning)
        {
            string _stage = (currentStage - 1).ToString();
            string _step = currentStep.ToString();
            
            // Each step holds a d text of comma-separated item codes, one per slot, e.g. "0,1,9"
            // leaves slot 0 empty, drops Donut1 in slot 1 and debris in slot 2.
            currentDrop =  LevelXML.GetValue("data>0>stage>" + _stage + ">d>" + _step + ">d>0>_text").Split(',');

            DropStuff();

            string newSpeed = LevelXML.GetValue("data>0>stage>" + _stage + ">d>" + _step + ">s>0>_text");
            
            // The speed tag is optional; a missing tag or an unknown name keeps the previous
            // runSpeed, and the new speed governs the wait after this step.
            if(newSpeed != null)
            {
                switch(newSpeed){
                    case "superSlow":
                        runSpeed = superSlow;
                        break;
                    case "slow":
                        runSpeed = slow;
                        break;
                    case "medium":
                        runSpeed = medium;
                        break;
                    case "fast":
                        runSpeed = fast;
                        break;
                    case "superFast":
                        runSpeed = superFast;
                        break;
                }
            }
            
            
            currentStep++;

            currentStepOffset++;
            if(currentStepOffset >= currentStepOffsetMax)
            {
	            currentStepOffset = 0;
            }
            
            // Running out of steps advances the stage, which resets currentStep to 0 or, after the
            // last stage, marks the game complete.
            if( currentStep >= currentStepLength )
            {
                StageComplete();
            }

            // Once complete, skip the delay; StopLevel has already cleared levelRunning, so the
            // loop does not go on to another step.
            if( !gameIsComplete )
            {
	            yield return new WaitForSeconds(runSpeed);
            }else{
                yield return null;
            }
        }
        
    }

    public void DropStuff()
    {
       for( int i = 0; i < currentDrop.Length; i++ ) 
       {
         DropItem( currentDrop[i], i );
       }
    }

    public void DropItem(string _item, int _slot)
    {
        // Codes are trimmed so spaces after commas in the XML still match.
        _item = _item.Trim();
       string tmpItemToSpawn = string.Empty;
       switch( _item )
       {
           case "0":
               return; //EXIT WITHOUT DROPPING ANYTHING!
           case "1":
               tmpItemToSpawn = "Donut1";
	           break;
           case "2":
               tmpItemToSpawn = "Donut2";
	           break;
           case "3":
               tmpItemToSpawn = "Donut3";
	           break;
           case "4":
               tmpItemToSpawn = "Donut4";
	           break;
           case "5":
               tmpItemToSpawn = "Donut5";
	           break;
           case "9":
               tmpItemToSpawn = "Debris";
	           break;
           case "10":
               tmpItemToSpawn = "Coffee";
                return; //Exit because not Donut and not implemented
           // Unknown codes only log; tmpItemToSpawn stays empty so nothing spawns.
           default:
                Debug.Log("DROP PATTERN PROBLEM! --" + _item);
	           break;
       }
        
       if(tmpItemToSpawn != string.Empty)
       {
	       int rndSpriteVer;
           Object spriteToSpawn;
           if(tmpItemToSpawn != "Debris")
           {
               spriteToSpawn = Resources.Load(tmpItemToSpawn);
           }else{
               if (tmpItemToSpawn == "Debris") {//or can't be 0 index'ed -- missing first sprite problems!
                   // Picks a debris variant numbered from 1: a Random.value of 0.6 gives 1 + 2.4,
                   // truncated to 3, loading Debris3.
                   rndSpriteVer = (int)(1.0f + (Random.value * 4.0f));
                   spriteToSpawn = Resources.Load(tmpItemToSpawn + rndSpriteVer.ToString());
               } else {
                   spriteToSpawn = Resources.Load(tmpItemToSpawn);
               }
               
           }
           
           // Slots are 0.65 apart starting at x = -2; slot 2 with offset 1 gives -2 + 1.3 + 0.1 =
           // -0.6.
           float xpos = -2.0f + (.65f * _slot) + (currentStepOffset * .1f);
           float ypos = DROP_HEIGHT;
           float zpos = DROP_DEPTH; 
           
           Vector3 _dropPos = new Vector3(xpos,ypos,zpos);
           
           GameObject newObj = (GameObject)Instantiate(spriteToSpawn,_dropPos,Quaternion.identity);
           newObj.transform.parent = MainDonutGet.instance.layerItems.transform;
           newObj.name = "drop" + tmpItemToSpawn;
           
           // Registers the spawn in MainDonutGet's item list so the main script can track it.
           mainScript.GetItemList().Add(newObj);

           if(tmpItemToSpawn == "Debris")
           {
               
               Debris newObjComp = newObj.GetComponent<Debris>();
               // Debris receives the cached main script reference; donuts instead get their slot,
               // and only if they carry a Donut component.
               newObjComp.mainScript = mainScript;
           }else{
                Donut newObjComp = newObj.GetComponent<Donut>();
                if(newObjComp)
                {
                    newObjComp.SetSlot( _slot );
                }
           }
       }
    }

    public void StageComplete()
    {
        NextStage();
    }

    public void NextStage()
    {
        currentStage++;
        
        // Stages 2 and 3 get music, shop art, particle and overlay changes; any further stage only
        // reloads its step count.
        if( currentStage <= currentStageLength)
        {
            string tmpStage = (currentStage - 1).ToString();
            currentStepLength = LevelXML.GetNodeList("data>0>stage>" + tmpStage + ">d").Count;
            currentStep = 0;
            
            // Looks up the main script and its sound controller afresh for the stage transition.
            MainDonutGet mainScript = gameObject.GetComponent<MainDonutGet>();
            SoundController soundScript = mainScript.soundObject.GetComponent<SoundController>();
            
            //STAGE 2
            if (currentStage == 2) {
                soundScript.PlayMusic("stage2");
                mainScript.FadeShopToStage(2);
                mainScript.GetParticleFire().emissionRate = particleSettingsRateFire[currentStage - 1];
                mainScript.GetParticleSmoke().emissionRate = particleSettingsRateSmoke[currentStage - 1];
                FadeOverlayTo(0.4f);
            //STAGE 3
            }else if (currentStage == 3) {
                soundScript.PlayMusic("stage3");
                mainScript.FadeShopToStage(3);
                mainScript.GetParticleFire().emissionRate = particleSettingsRateFire[currentStage - 1];
                mainScript.GetParticleSmoke().emissionRate = particleSettingsRateSmoke[currentStage - 1];
                FadeOverlayTo(0.7f);
            }
        }else{
            GameComplete();
        }
    
    }

    public void GameComplete()
    {
        // Set before StopLevel so RunStep, which reaches this through StageComplete, yields
        // without waiting.
        gameIsComplete = true;
        StopLevel();
    }

    public void FadeOverlayTo(float val)
    {
        
	    // Keeps the overlay's current RGB and changes only alpha, then iTween animates the
	    // material color to it over 2 seconds.
	    Color newColor = mainScript.fireOverlay.renderer.material.color;
	    newColor.a = val;
    
	    iTween.ColorTo( mainScript.fireOverlay, iTween.Hash("color", newColor, "time", 2.0f, "delay", 0.0f ));
    }

    public bool GetGameIsComplete()
    {
        return gameIsComplete;
    }
    
    
} //END CLASS
