<?xml version="1.0" encoding="utf-8"?>
<ExercisesDB>
  <ExerciseTemplate id="TM_PLAN_1" title="TM_PLAN_TITLE" description="TM_PLAN_TITLE" exerciseTime="300" scenery="Testland">
    <TrainingManagerExercise>
      <goals>
        <goal alias="TM_PLAN_GOAL" repetitions="3" />
      </goals>
    </TrainingManagerExercise>
    <Parameters>
      <Param key="SCENARIO" value="Testland" />
      <Param key="VEHICLE_TYPE" value="MERCEDES_ACTROS_TRAILER" />
      <Param key="SESSION_TIME" value="300" />
    </Parameters>
  </ExerciseTemplate>
</ExercisesDB>
