-- Stands for SQL Server's built-in functions and operators that the project's T-SQL uses, for the SQL Server stand-in (Server.cs);
-- in schema public, loaded into both databases by start.sh. Run once per database; it can run again.
CREATE OR REPLACE FUNCTION public.mssql_bool_eq_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 = ($2 <> 0) $$;
CREATE OR REPLACE FUNCTION public.mssql_int_eq_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT ($1 <> 0) = $2 $$;
CREATE OR REPLACE FUNCTION public.mssql_bool_ne_int(boolean, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT $1 <> ($2 <> 0) $$;
CREATE OR REPLACE FUNCTION public.mssql_int_ne_bool(integer, boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT ($1 <> 0) <> $2 $$;
CREATE OR REPLACE FUNCTION public.mssql_text_add(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT $1 || $2 $$;
DROP OPERATOR IF EXISTS public.= (boolean, integer); DROP OPERATOR IF EXISTS public.= (integer, boolean);
DROP OPERATOR IF EXISTS public.<> (boolean, integer); DROP OPERATOR IF EXISTS public.<> (integer, boolean);
DROP OPERATOR IF EXISTS public.+ (text, text);
CREATE OPERATOR public.= (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = public.mssql_bool_eq_int);
CREATE OPERATOR public.= (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = public.mssql_int_eq_bool);
CREATE OPERATOR public.<> (LEFTARG = boolean, RIGHTARG = integer, FUNCTION = public.mssql_bool_ne_int);
CREATE OPERATOR public.<> (LEFTARG = integer, RIGHTARG = boolean, FUNCTION = public.mssql_int_ne_bool);
CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = public.mssql_text_add);
-- bit columns take 0 and 1 in INSERT and UPDATE (EDITABLE_USUARIO ... 0): integer to boolean applies on assignment
UPDATE pg_catalog.pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype;
-- SQL Server builtins EF's SqlGenerator emits (date units are quoted by the translator: DATEPART(year,x) -> DATEPART('year',x))
-- ISNULL inside CONVERT(type, ISNULL(x, 0)) reaches PostgreSQL as written (the CONVERT is rewritten first)
CREATE OR REPLACE FUNCTION public.isnull(anycompatible, anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce($1, $2) $$;
CREATE OR REPLACE FUNCTION public.len(text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT length(rtrim($1, ' ')) $$;
CREATE OR REPLACE FUNCTION public.charindex(text, text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT strpos($2, $1) $$;
CREATE OR REPLACE FUNCTION public.sysdatetime() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT localtimestamp $$;
CREATE OR REPLACE FUNCTION public.getdate() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT localtimestamp $$;
CREATE OR REPLACE FUNCTION public.sysutcdatetime() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT now() at time zone 'utc' $$;
CREATE OR REPLACE FUNCTION public.datepart(text, timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1) WHEN 'weekday' THEN extract(dow FROM $2)::int + 1 WHEN 'dayofyear' THEN extract(doy FROM $2)::int
    WHEN 'millisecond' THEN (extract(milliseconds FROM $2)::int % 1000) ELSE date_part(lower($1), $2)::int END $$ ;
CREATE OR REPLACE FUNCTION public.dateadd(text, int, timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT $3 + make_interval(0,0,0,0,0,0,0) + ($2::text || ' ' || CASE lower($1) WHEN 'millisecond' THEN 'milliseconds' WHEN 'dayofyear' THEN 'day' ELSE lower($1) END)::interval $$;
CREATE OR REPLACE FUNCTION public.dateadd(text, double precision, timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT $3 + ($2::text || ' ' || lower($1))::interval $$;
CREATE OR REPLACE FUNCTION public.datediff(text, timestamp, timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1) WHEN 'year' THEN date_part('year',$3)::int - date_part('year',$2)::int
    WHEN 'month' THEN (date_part('year',$3)::int*12 + date_part('month',$3)::int) - (date_part('year',$2)::int*12 + date_part('month',$2)::int)
    WHEN 'day' THEN ($3::date - $2::date)
    WHEN 'hour' THEN floor(extract(epoch FROM date_trunc('hour',$3) - date_trunc('hour',$2))/3600)::int
    WHEN 'minute' THEN floor(extract(epoch FROM date_trunc('minute',$3) - date_trunc('minute',$2))/60)::int
    ELSE floor(extract(epoch FROM date_trunc('second',$3) - date_trunc('second',$2)))::int END $$;
-- datetime +/- number of days (getdate()-0.5, GETDATE()+1)
CREATE OR REPLACE FUNCTION public.mssql_ts_add_days(timestamp, numeric) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT $1 + $2 * interval '1 day' $$;
CREATE OR REPLACE FUNCTION public.mssql_ts_sub_days(timestamp, numeric) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT $1 - $2 * interval '1 day' $$;
DROP OPERATOR IF EXISTS public.+ (timestamp, numeric); DROP OPERATOR IF EXISTS public.- (timestamp, numeric);
CREATE OPERATOR public.+ (LEFTARG = timestamp, RIGHTARG = numeric, FUNCTION = public.mssql_ts_add_days);
CREATE OPERATOR public.- (LEFTARG = timestamp, RIGHTARG = numeric, FUNCTION = public.mssql_ts_sub_days);
-- CONVERT(varchar, date, style) and CONVERT(datetime, text, style): the styles the code and EF (TruncateTime: 102) use
CREATE OR REPLACE FUNCTION public.mssql_to_char(timestamp, int) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT to_char($1, CASE $2 WHEN 102 THEN 'YYYY.MM.DD' WHEN 103 THEN 'DD/MM/YYYY' WHEN 105 THEN 'DD-MM-YYYY' WHEN 112 THEN 'YYYYMMDD' ELSE 'YYYY-MM-DD HH24:MI:SS' END) $$;
CREATE OR REPLACE FUNCTION public.mssql_to_char(text, int) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT $1 $$;
CREATE OR REPLACE FUNCTION public.mssql_to_datetime(text, int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE $2 WHEN 102 THEN to_timestamp($1, 'YYYY.MM.DD') WHEN 103 THEN to_timestamp($1, 'DD/MM/YYYY') WHEN 105 THEN to_timestamp($1, 'DD-MM-YYYY')
    WHEN 112 THEN to_timestamp($1, 'YYYYMMDD') ELSE $1::timestamptz END::timestamp $$;
CREATE OR REPLACE FUNCTION public.replicate(text, int) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT repeat($1, $2) $$;
-- ISNUMERIC: 1 when the text reads as a number
CREATE OR REPLACE FUNCTION public.isnumeric(text) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN $1 ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END $$;
-- SERVERPROPERTY: EF asks for the engine edition first
CREATE OR REPLACE FUNCTION public.serverproperty(text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower($1) WHEN 'engineedition' THEN '3' WHEN 'productversion' THEN '11.0.3128.0' WHEN 'edition' THEN 'Enterprise Edition' ELSE NULL END $$;
-- tinyint (a byte property's column): smallint's storage under its own type name, so that the stand-in can send it
-- as TDS tinyint, which the client reads as a byte, also through CASE and UNION ALL; ordering and indexes use smallint's
DO $$ BEGIN
IF to_regtype('public.tinyint') IS NULL THEN
  CREATE TYPE public.tinyint;
  CREATE FUNCTION public.tinyint_in(cstring) RETURNS public.tinyint LANGUAGE internal IMMUTABLE STRICT AS 'int2in';
  CREATE FUNCTION public.tinyint_out(public.tinyint) RETURNS cstring LANGUAGE internal IMMUTABLE STRICT AS 'int2out';
  CREATE FUNCTION public.tinyint_recv(internal) RETURNS public.tinyint LANGUAGE internal IMMUTABLE STRICT AS 'int2recv';
  CREATE FUNCTION public.tinyint_send(public.tinyint) RETURNS bytea LANGUAGE internal IMMUTABLE STRICT AS 'int2send';
  CREATE TYPE public.tinyint (INPUT = public.tinyint_in, OUTPUT = public.tinyint_out, RECEIVE = public.tinyint_recv, SEND = public.tinyint_send, LIKE = smallint, CATEGORY = 'N');
  CREATE CAST (public.tinyint AS smallint) WITHOUT FUNCTION AS IMPLICIT;
  CREATE CAST (smallint AS public.tinyint) WITHOUT FUNCTION AS ASSIGNMENT;
  CREATE FUNCTION public.tinyint(integer) RETURNS public.tinyint LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1::smallint::public.tinyint';
  CREATE CAST (integer AS public.tinyint) WITH FUNCTION public.tinyint(integer) AS ASSIGNMENT;
  CREATE FUNCTION public.tinyint_int(public.tinyint) RETURNS integer LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1::smallint::integer';
  CREATE CAST (public.tinyint AS integer) WITH FUNCTION public.tinyint_int(public.tinyint);
  CREATE FUNCTION public.tinyint_bigint(public.tinyint) RETURNS bigint LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1::smallint::bigint';
  CREATE CAST (public.tinyint AS bigint) WITH FUNCTION public.tinyint_bigint(public.tinyint);
  CREATE FUNCTION public.tinyint_numeric(public.tinyint) RETURNS numeric LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1::smallint::numeric';
  CREATE CAST (public.tinyint AS numeric) WITH FUNCTION public.tinyint_numeric(public.tinyint);
  CREATE FUNCTION public.tinyint_float8(public.tinyint) RETURNS double precision LANGUAGE sql IMMUTABLE STRICT AS 'SELECT $1::smallint::double precision';
  CREATE CAST (public.tinyint AS double precision) WITH FUNCTION public.tinyint_float8(public.tinyint);
END IF; END $$;
-- the user-defined table type Filter_ID (StoredProcedureParameter.CreateIDsTableParameter); the stand-in reads a
-- table-valued parameter's columns from the PostgreSQL type of the same name
DO $$ BEGIN IF to_regtype('public.filter_id') IS NULL THEN CREATE TYPE public.filter_id AS (id bigint); END IF; END $$;
-- ROUND(float, n): EF's Math.Round(double, n) (FacturacionMgr.GetComisionesGeneradas)
CREATE OR REPLACE FUNCTION public.round(double precision, integer) RETURNS double precision LANGUAGE sql IMMUTABLE AS $$ SELECT round($1::numeric, $2)::double precision $$;
