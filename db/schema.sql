-- Schema of the tables that WMstLogics reads and writes. PART_MASTER, UOM_MSTR, VENDOR_HDR_MST
-- and BOM_SOURCE_VENDOR_DETAILS belong to other parts of the program; only their columns that
-- WMstLogics uses are here.

-- The given SQL uses isnull(x, 0).
CREATE FUNCTION isnull(anyelement, anyelement) RETURNS anyelement
    AS 'SELECT coalesce($1, $2)' LANGUAGE sql IMMUTABLE;

CREATE TABLE SYS_COUNTERS (
    NEXT_PART_TYPE_ID integer NOT NULL,
    NEXT_SHAPE_ID     integer NOT NULL,
    NEXT_CONV_TYPE_ID integer NOT NULL,
    NEXT_SOURCE_ID    integer NOT NULL,
    NEXT_SUB_ITEM_ID  integer NOT NULL
);
INSERT INTO SYS_COUNTERS VALUES (1, 1, 1, 1, 1);

CREATE TABLE PART_TYPE_MASTER (
    PART_TYPE_ID   integer PRIMARY KEY,
    PART_TYPE_CODE text,
    PART_TYPE_DESC text,
    IS_ASSEMBLY    integer,
    CREATED_BY     text,
    CREATED_ON     timestamp,
    LAST_EDITED_BY text,
    LAST_EDITED_ON timestamp
);

CREATE TABLE PART_MASTER (
    PART_ID      integer PRIMARY KEY,
    PART_TYPE_ID integer,
    SHAPE_ID     integer,
    SOURCE_ID    integer
);

CREATE TABLE UOM_MSTR (
    UOM_CODE text PRIMARY KEY,
    UOM      text
);

CREATE TABLE SHAPE_MASTER (
    SHAPE_ID   integer PRIMARY KEY,
    SHAPE_CODE text,
    SHAPE_DESC text,
    DIMENSION1 text, DIMENSION2 text, DIMENSION3 text, DIMENSION4 text, DIMENSION5 text,
    DIMENSION6 text, DIMENSION7 text, DIMENSION8 text, DIMENSION9 text,
    CONSTANT1  text, CONSTANT2  text, CONSTANT3  text, CONSTANT4  text, CONSTANT5  text,
    CONSTANT6  text, CONSTANT7  text, CONSTANT8  text, CONSTANT9  text,
    UOM_CODE   text,
    FORMULA    text
);

CREATE TABLE CONVERSION_TYPE_MASTER (
    CON_ID      integer PRIMARY KEY,
    CON_TYPE    text,
    CON_UOM     text,
    CON_FORMULA text,
    SHAPE_ID    integer
);

CREATE TABLE SOURCE_MASTER (
    SOURCE_ID   integer PRIMARY KEY,
    SOURCE_CODE text,
    SOURCE_NAME text,
    ADDR1 text, ADDR2 text, ADDR3 text,
    CITY text, PHONE text, MOBILE text, FAX text, EMAIL text
);

CREATE TABLE SOURCE_DETAILS (
    SOURCE_ID   integer,
    VENDOR_CODE text
);

CREATE TABLE VENDOR_HDR_MST (
    VENDOR_CODE text PRIMARY KEY,
    VENDOR_NAME text
);

CREATE TABLE PART_SOURCE_VENDOR_DETAILS (
    PART_ID        integer,
    PRIORITY       integer,
    VENDOR_CODE    text,
    VENDOR_REMARKS text,
    SOURCE_ID      integer
);

CREATE TABLE BOM_SOURCE_VENDOR_DETAILS (
    ITEM_ID        integer,
    PRIORITY       integer,
    VENDOR_CODE    text,
    VENDOR_REMARKS text
);

CREATE TABLE SUB_ITEM_SERIES_MASTER (
    SUB_ITEM_ID        integer PRIMARY KEY,
    SUB_ITEM_VAL       integer,
    INTERNAL_SERIES_ID integer,
    EXTERNAL_SERIES_ID text
);
