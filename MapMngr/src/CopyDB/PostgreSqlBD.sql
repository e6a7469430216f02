-- База данных Менеджера карт в схеме "MAPMNGR" (PostgreSQL).
-- Выполняется помощником создания базы данных (WizCopyPG.CreateMapMngrDB) после создания схемы и ролей
-- TERPLAN_USER и TERPLAN_ADMIN; части разделяются строками из одного символа "/".
-- Папка NULL (или -1 в параметрах) - корень каталога. Файлы и рабочие наборы хранятся большими объектами,
-- столбцы B и METADATA содержат их oid.
CREATE SEQUENCE "MAPMNGR"."ID_ITEM_SEQ"
/
CREATE TABLE "MAPMNGR"."FOLDER" (
    "ID_ITEM" integer PRIMARY KEY DEFAULT nextval('"MAPMNGR"."ID_ITEM_SEQ"'),
    "ID_PARENT" integer REFERENCES "MAPMNGR"."FOLDER" ("ID_ITEM"),
    "NAME" varchar(255) NOT NULL)
/
CREATE UNIQUE INDEX "FOLDER_NAME_UX" ON "MAPMNGR"."FOLDER" (coalesce("ID_PARENT", -1), "NAME")
/
CREATE TABLE "MAPMNGR"."MAP" (
    "ID_ITEM" integer PRIMARY KEY DEFAULT nextval('"MAPMNGR"."ID_ITEM_SEQ"'),
    "ID_FOLDER" integer REFERENCES "MAPMNGR"."FOLDER" ("ID_ITEM"),
    "NAME" varchar(255) NOT NULL,
    "OWNERNAME" varchar(255),
    "TABLENAME" varchar(255) NOT NULL,
    "METADATA" bigint)
/
CREATE UNIQUE INDEX "MAP_NAME_UX" ON "MAPMNGR"."MAP" (coalesce("ID_FOLDER", -1), "NAME")
/
CREATE TABLE "MAPMNGR"."XWOR" (
    "ID_ITEM" integer PRIMARY KEY DEFAULT nextval('"MAPMNGR"."ID_ITEM_SEQ"'),
    "ID_FOLDER" integer REFERENCES "MAPMNGR"."FOLDER" ("ID_ITEM"),
    "NAME" varchar(255) NOT NULL,
    "ISGROUP" boolean NOT NULL DEFAULT false,
    "B" bigint)
/
CREATE UNIQUE INDEX "XWOR_NAME_UX" ON "MAPMNGR"."XWOR" (coalesce("ID_FOLDER", -1), "NAME")
/
CREATE TABLE "MAPMNGR"."ITEMFILE" (
    "ID_ITEM" integer PRIMARY KEY DEFAULT nextval('"MAPMNGR"."ID_ITEM_SEQ"'),
    "ID_FOLDER" integer REFERENCES "MAPMNGR"."FOLDER" ("ID_ITEM"),
    "NAME" varchar(255) NOT NULL,
    "FILENAME" varchar(255),
    "B" bigint)
/
CREATE UNIQUE INDEX "ITEMFILE_NAME_UX" ON "MAPMNGR"."ITEMFILE" (coalesce("ID_FOLDER", -1), "NAME")
/
CREATE TABLE "MAPMNGR"."ITEMSUBFILE" (
    "ID_ITEM" integer NOT NULL REFERENCES "MAPMNGR"."ITEMFILE" ("ID_ITEM"),
    "FILENAME" varchar(255) NOT NULL,
    "B" bigint,
    PRIMARY KEY ("ID_ITEM", "FILENAME"))
/
CREATE TABLE "MAPMNGR"."UST_TABLES" (
    "TABLENAM" varchar(255) PRIMARY KEY,
    "STLTABLENAM" varchar(255),
    "STLFIELD" varchar(255))
/
CREATE TABLE "MAPMNGR"."UST_FIELDS" (
    "ID" integer PRIMARY KEY,
    "TABLENAM" varchar(255),
    "DSTCOL" varchar(255),
    "SRCCOL" varchar(255))
/
-- Элементы каталога: 0 - папка, 1 - рабочий набор, 2 - карта каталога MapInfo, 3 - набор файлов,
-- 4 - группа слоёв, 5 - таблица вне каталога MapInfo
CREATE VIEW "MAPMNGR"."V_ITEM" AS
    SELECT "ID_ITEM", "NAME", 0 AS "TYPE", "ID_PARENT" AS "ID_FOLDER", NULL::varchar AS "PRIM" FROM "MAPMNGR"."FOLDER"
    UNION ALL
    SELECT "ID_ITEM", "NAME", CASE WHEN "ISGROUP" THEN 4 ELSE 1 END, "ID_FOLDER", NULL FROM "MAPMNGR"."XWOR"
    UNION ALL
    SELECT m."ID_ITEM", m."NAME",
        CASE WHEN EXISTS (SELECT 1 FROM mapinfo.mapinfo_mapcatalog c
            WHERE lower(c.tablename) = lower(m."TABLENAME") AND lower(c.ownername) = lower(coalesce(m."OWNERNAME", c.ownername))) THEN 2 ELSE 5 END,
        m."ID_FOLDER", coalesce(m."OWNERNAME" || '.', '') || m."TABLENAME"
    FROM "MAPMNGR"."MAP" m
    UNION ALL
    SELECT "ID_ITEM", "NAME", 3, "ID_FOLDER", "FILENAME" FROM "MAPMNGR"."ITEMFILE"
/
-- Большие объекты
CREATE FUNCTION "MAPMNGR"."CREATE_OID"(OUT "OID" bigint) AS $$
    SELECT lo_create(0)::bigint;
$$ LANGUAGE SQL
/
CREATE FUNCTION "MAPMNGR"."APPEND_OID"("LOID" bigint, "DATA" bytea) RETURNS void AS $$
BEGIN
    PERFORM lo_put("LOID"::oid, coalesce(octet_length(lo_get("LOID"::oid)), 0), coalesce("DATA", ''::bytea));
END;
$$ LANGUAGE plpgsql
/
-- Часть объекта с позиции "POS" длиной "SIZE" (-1 - весь объект)
CREATE FUNCTION "MAPMNGR"."GET_OID"("LOID" bigint, "POS" integer, "SIZE" integer) RETURNS bytea AS $$
    SELECT CASE WHEN "SIZE" < 0 THEN lo_get("LOID"::oid) ELSE lo_get("LOID"::oid, "POS", "SIZE") END;
$$ LANGUAGE SQL
/
CREATE FUNCTION "MAPMNGR"."DEF_OID_SIZE"("LOID" bigint, OUT "SIZE" bigint) AS $$
    SELECT coalesce(octet_length(lo_get("LOID"::oid)), 0)::bigint;
$$ LANGUAGE SQL
/
-- Удаление заменённого или удалённого большого объекта
CREATE FUNCTION "MAPMNGR"."DROP_OID"("LOID" bigint) RETURNS void AS $$
BEGIN
    IF "LOID" IS NOT NULL AND EXISTS (SELECT 1 FROM pg_largeobject_metadata WHERE oid = "LOID"::oid) THEN
        PERFORM lo_unlink("LOID"::oid);
    END IF;
END;
$$ LANGUAGE plpgsql
/
-- Папки
CREATE FUNCTION "MAPMNGR"."GET_FOLDER"("ID_FOLDER#" integer)
    RETURNS TABLE ("ID_ITEM" integer, "NAME" varchar, "TYPE" integer, "HASCHILDREN" integer, "PRIM" varchar) AS $$
    SELECT i."ID_ITEM", i."NAME"::varchar, i."TYPE",
        CASE WHEN EXISTS (SELECT 1 FROM "MAPMNGR"."V_ITEM" c WHERE c."ID_FOLDER" = i."ID_ITEM") THEN 1 ELSE 0 END,
        i."PRIM"::varchar
    FROM "MAPMNGR"."V_ITEM" i
    WHERE i."ID_FOLDER" IS NOT DISTINCT FROM nullif("ID_FOLDER#", -1)
    ORDER BY 3, 2, 1;
$$ LANGUAGE SQL
/
-- Новая папка (ID_ITEM# NULL) или изменение папки: NULL в остальных параметрах оставляет значение
CREATE FUNCTION "MAPMNGR"."PUT_FOLDER"(INOUT "ID_ITEM#" integer, "ID_PARENT#" integer, "NAME$" varchar) AS $$
BEGIN
    IF "ID_ITEM#" IS NULL THEN
        INSERT INTO "MAPMNGR"."FOLDER" ("ID_PARENT", "NAME") VALUES (nullif("ID_PARENT#", -1), "NAME$")
            RETURNING "ID_ITEM" INTO "ID_ITEM#";
    ELSE
        UPDATE "MAPMNGR"."FOLDER" SET
            "ID_PARENT" = CASE WHEN "ID_PARENT#" IS NULL THEN "ID_PARENT" ELSE nullif("ID_PARENT#", -1) END,
            "NAME" = coalesce("NAME$", "NAME")
        WHERE "ID_ITEM" = "ID_ITEM#";
    END IF;
END;
$$ LANGUAGE plpgsql
/
CREATE FUNCTION "MAPMNGR"."DEL_FOLDER"("ID_ITEM#" integer) RETURNS void AS $$
    DELETE FROM "MAPMNGR"."FOLDER" WHERE "ID_ITEM" = "ID_ITEM#";
$$ LANGUAGE SQL
/
-- Рабочие наборы и группы слоёв
CREATE FUNCTION "MAPMNGR"."GET_XWOR"("ID_ITEM#" integer)
    RETURNS TABLE ("ID_FOLDER" integer, "NAME" varchar, "ISGROUP" integer, "B" bigint) AS $$
    SELECT "ID_FOLDER", "NAME"::varchar, "ISGROUP"::integer, "B" FROM "MAPMNGR"."XWOR" WHERE "ID_ITEM" = "ID_ITEM#";
$$ LANGUAGE SQL
/
CREATE FUNCTION "MAPMNGR"."PUT_XWOR"(INOUT "ID_ITEM#" integer, "ID_FOLDER#" integer, "NAME$" varchar, "ISGROUP$" boolean, "BData" bigint) AS $$
BEGIN
    IF "ID_ITEM#" IS NULL THEN
        INSERT INTO "MAPMNGR"."XWOR" ("ID_FOLDER", "NAME", "ISGROUP", "B")
            VALUES (nullif("ID_FOLDER#", -1), "NAME$", coalesce("ISGROUP$", false), "BData")
            RETURNING "ID_ITEM" INTO "ID_ITEM#";
    ELSE
        IF "BData" IS NOT NULL THEN
            PERFORM "MAPMNGR"."DROP_OID"("B") FROM "MAPMNGR"."XWOR" WHERE "ID_ITEM" = "ID_ITEM#" AND "B" <> "BData";
        END IF;
        UPDATE "MAPMNGR"."XWOR" SET
            "ID_FOLDER" = CASE WHEN "ID_FOLDER#" IS NULL THEN "ID_FOLDER" ELSE nullif("ID_FOLDER#", -1) END,
            "NAME" = coalesce("NAME$", "NAME"),
            "ISGROUP" = coalesce("ISGROUP$", "ISGROUP"),
            "B" = coalesce("BData", "B")
        WHERE "ID_ITEM" = "ID_ITEM#";
    END IF;
END;
$$ LANGUAGE plpgsql
/
CREATE FUNCTION "MAPMNGR"."DEL_XWOR"("ID_ITEM#" integer) RETURNS void AS $$
    SELECT "MAPMNGR"."DROP_OID"("B") FROM "MAPMNGR"."XWOR" WHERE "ID_ITEM" = "ID_ITEM#";
    DELETE FROM "MAPMNGR"."XWOR" WHERE "ID_ITEM" = "ID_ITEM#";
$$ LANGUAGE SQL
/
-- Карты (таблицы СУБД)
CREATE FUNCTION "MAPMNGR"."GET_MAP"("ID_ITEM#" integer)
    RETURNS TABLE ("ID_FOLDER" integer, "NAME" varchar, "OWNERNAME" varchar, "TABLENAME" varchar, "METADATA" bigint) AS $$
    SELECT "ID_FOLDER", "NAME"::varchar, coalesce("OWNERNAME", '')::varchar, "TABLENAME"::varchar, "METADATA"
    FROM "MAPMNGR"."MAP" WHERE "ID_ITEM" = "ID_ITEM#";
$$ LANGUAGE SQL
/
CREATE FUNCTION "MAPMNGR"."PUT_MAP"(INOUT "ID_ITEM#" integer, "ID_FOLDER#" integer, "NAME$" varchar, "OWNERNAME$" varchar, "TABLENAME$" varchar, "METABDATA" bigint) AS $$
BEGIN
    IF "ID_ITEM#" IS NULL THEN
        INSERT INTO "MAPMNGR"."MAP" ("ID_FOLDER", "NAME", "OWNERNAME", "TABLENAME", "METADATA")
            VALUES (nullif("ID_FOLDER#", -1), "NAME$", "OWNERNAME$", "TABLENAME$", "METABDATA")
            RETURNING "ID_ITEM" INTO "ID_ITEM#";
    ELSE
        IF "METABDATA" IS NOT NULL THEN
            PERFORM "MAPMNGR"."DROP_OID"("METADATA") FROM "MAPMNGR"."MAP" WHERE "ID_ITEM" = "ID_ITEM#" AND "METADATA" <> "METABDATA";
        END IF;
        UPDATE "MAPMNGR"."MAP" SET
            "ID_FOLDER" = CASE WHEN "ID_FOLDER#" IS NULL THEN "ID_FOLDER" ELSE nullif("ID_FOLDER#", -1) END,
            "NAME" = coalesce("NAME$", "NAME"),
            "OWNERNAME" = coalesce("OWNERNAME$", "OWNERNAME"),
            "TABLENAME" = coalesce("TABLENAME$", "TABLENAME"),
            "METADATA" = coalesce("METABDATA", "METADATA")
        WHERE "ID_ITEM" = "ID_ITEM#";
    END IF;
END;
$$ LANGUAGE plpgsql
/
CREATE FUNCTION "MAPMNGR"."DEL_MAP"("ID_ITEM#" integer) RETURNS void AS $$
    SELECT "MAPMNGR"."DROP_OID"("METADATA") FROM "MAPMNGR"."MAP" WHERE "ID_ITEM" = "ID_ITEM#";
    DELETE FROM "MAPMNGR"."MAP" WHERE "ID_ITEM" = "ID_ITEM#";
$$ LANGUAGE SQL
/
-- Наборы файлов: запускающий файл и остальные файлы набора
CREATE FUNCTION "MAPMNGR"."GET_ITEMFILE"("ID_ITEM#" integer)
    RETURNS TABLE ("ID_FOLDER" integer, "NAME" varchar, "FILENAME" varchar, "B" bigint) AS $$
    SELECT "ID_FOLDER", "NAME"::varchar, "FILENAME"::varchar, "B" FROM "MAPMNGR"."ITEMFILE" WHERE "ID_ITEM" = "ID_ITEM#";
$$ LANGUAGE SQL
/
CREATE FUNCTION "MAPMNGR"."GET_ITEMSUBFILES"("ID_ITEM#" integer) RETURNS TABLE ("FILENAME" varchar, "B" bigint) AS $$
    SELECT "FILENAME"::varchar, "B" FROM "MAPMNGR"."ITEMSUBFILE" WHERE "ID_ITEM" = "ID_ITEM#" ORDER BY 1;
$$ LANGUAGE SQL
/
CREATE FUNCTION "MAPMNGR"."PUT_ITEMFILE"(INOUT "ID_ITEM#" integer, "ID_FOLDER#" integer, "NAME$" varchar, "FILENAME$" varchar, "BData" bigint) AS $$
BEGIN
    IF "ID_ITEM#" IS NULL THEN
        INSERT INTO "MAPMNGR"."ITEMFILE" ("ID_FOLDER", "NAME", "FILENAME", "B")
            VALUES (nullif("ID_FOLDER#", -1), "NAME$", "FILENAME$", "BData")
            RETURNING "ID_ITEM" INTO "ID_ITEM#";
    ELSE
        IF "BData" IS NOT NULL THEN
            PERFORM "MAPMNGR"."DROP_OID"("B") FROM "MAPMNGR"."ITEMFILE" WHERE "ID_ITEM" = "ID_ITEM#" AND "B" <> "BData";
        END IF;
        UPDATE "MAPMNGR"."ITEMFILE" SET
            "ID_FOLDER" = CASE WHEN "ID_FOLDER#" IS NULL THEN "ID_FOLDER" ELSE nullif("ID_FOLDER#", -1) END,
            "NAME" = coalesce("NAME$", "NAME"),
            "FILENAME" = coalesce("FILENAME$", "FILENAME"),
            "B" = coalesce("BData", "B")
        WHERE "ID_ITEM" = "ID_ITEM#";
    END IF;
END;
$$ LANGUAGE plpgsql
/
CREATE FUNCTION "MAPMNGR"."PUT_ITEMSUBFILE"("ID_ITEM#" integer, "FILENAME$" varchar, "BData" bigint) RETURNS void AS $$
    INSERT INTO "MAPMNGR"."ITEMSUBFILE" ("ID_ITEM", "FILENAME", "B") VALUES ("ID_ITEM#", "FILENAME$", "BData");
$$ LANGUAGE SQL
/
CREATE FUNCTION "MAPMNGR"."DEL_ITEMSUBFILES"("ID_ITEM#" integer) RETURNS void AS $$
    SELECT "MAPMNGR"."DROP_OID"("B") FROM "MAPMNGR"."ITEMSUBFILE" WHERE "ID_ITEM" = "ID_ITEM#";
    DELETE FROM "MAPMNGR"."ITEMSUBFILE" WHERE "ID_ITEM" = "ID_ITEM#";
$$ LANGUAGE SQL
/
CREATE FUNCTION "MAPMNGR"."DEL_ITEMFILE"("ID_ITEM#" integer) RETURNS void AS $$
    SELECT "MAPMNGR"."DROP_OID"("B") FROM "MAPMNGR"."ITEMFILE" WHERE "ID_ITEM" = "ID_ITEM#";
    DELETE FROM "MAPMNGR"."ITEMFILE" WHERE "ID_ITEM" = "ID_ITEM#";
$$ LANGUAGE SQL
/
-- Права: пользователи читают каталог, администраторы ведут его
GRANT USAGE ON SCHEMA "MAPMNGR" TO "TERPLAN_USER", "TERPLAN_ADMIN"
/
GRANT SELECT ON ALL TABLES IN SCHEMA "MAPMNGR" TO "TERPLAN_USER"
/
GRANT SELECT, INSERT, UPDATE, DELETE ON ALL TABLES IN SCHEMA "MAPMNGR" TO "TERPLAN_ADMIN"
/
GRANT USAGE ON SEQUENCE "MAPMNGR"."ID_ITEM_SEQ" TO "TERPLAN_ADMIN"
/
GRANT EXECUTE ON ALL FUNCTIONS IN SCHEMA "MAPMNGR" TO "TERPLAN_USER", "TERPLAN_ADMIN"
